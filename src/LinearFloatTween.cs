/*
 * Moves a shared FloatHolder linearly from a start value to an end value over a fixed tick count.
 * On the final tick it sets the end value exactly and marks itself done.
 */
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

internal class LinearFloatTween : Behavior {

	public LinearFloatTween(FloatHolder target, float from, float to, uint duration) {
		holder = target;
		start = from;
		end = to;
		frame = 0;
		length = duration;
	}

	protected override void OnTick() {
		frame++;
		if (frame >= length) {
			holder.Value = end;
			SetDone();
		} else {
			// The arithmetic is in float. From 1 to 0 over 4 ticks, tick 2 gives 1 + (-1) * 2 / 4
			// = 0.5.
			holder.Value = start + (end - start) * frame / length;
		}
	}

	private FloatHolder holder;
	private float start;
	private float end;
	private uint frame;
	private uint length;
}
