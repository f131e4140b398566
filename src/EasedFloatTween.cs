/*
 * Animates a boxed float from a start value to an end value over a fixed number of ticks. Each
 * tick it writes an eased value into the box, and on the last tick it writes the exact end value
 * and marks itself done.
 */
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

internal class EasedFloatTween : Behavior {
	public EasedFloatTween(Box<float> box, float from, float to, uint duration) {
		target = box;
		start = from;
		end = to;
		frame = 0;
		length = duration;
		// An exponent of 1 is the default when none is given.
		power = 1;
	}

	public EasedFloatTween(Box<float> box, float from, float to, uint duration, float exponent) {
		target = box;
		start = from;
		end = to;
		frame = 0;
		length = duration;
		power = exponent;
	}

	protected override void OnTick() {
		// The frame is incremented before the check. With length 10, ticks 1 to 9 write Ease(0.1 …
		// 0.9) and tick 10 writes end exactly, while a length of 0 finishes on the first tick.
		frame++;
		if (frame >= length) {
			target.Value = end;
			SetDone();
		} else {
			target.Value = Easing.Ease((float)frame / (float)length, start, end, power, false);
		}
	}

	private Box<float> target;
	private float start;
	private float end;
	private uint frame;
	private uint length;
	private float power;
}
