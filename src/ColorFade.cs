/*
 * Animates a shared Box<Color> from one color to another over a fixed number of ticks, easing each
 * RGBA channel separately with the given curve. On the final tick it writes the exact end color
 * and marks itself done.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

internal class ColorFade : Behavior
{
	private Box<Color> target;

	private Color from;

	private Color to;

	private uint tick;

	private uint duration;

	private float curve;

	public ColorFade(Box<Color> target, Color from, Color to, uint duration) : this(target, from, to, duration, 1f)
	{
	}

	public ColorFade(Box<Color> target, Color from, Color to, uint duration, float curve)
	{
		this.target = target;
		this.from = from;
		this.to = to;
		tick = 0u;
		this.duration = duration;
		this.curve = curve;
	}

	protected override void OnTick()
	{
		// A duration of 0 or 1 finishes on the first tick, with no eased frame.
		if (++tick >= duration)
		{
			target.Value = to;
			SetDone();
			return;
		}
		Vector4 start = from.ToVector4();
		Vector4 end = to.ToVector4();
		float t = (float)tick / duration;
		target.Value = new Color(Easing.Ease(t, start.X, end.X, curve, false), Easing.Ease(t, start.Y, end.Y, curve, false), Easing.Ease(t, start.Z, end.Z, curve, false), Easing.Ease(t, start.W, end.W, curve, false));
	}
}
