/*
 * Counts ticks down and calls SetDone at zero; a count of zero or less finishes on the first tick.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

class Countdown : Behavior
{
	public Countdown(int a_wait)
	{
		m_wait = a_wait;
	}

	protected override void OnTick()
	{
		if (--m_wait <= 0) SetDone();
	}
	protected override void OnApply() {}

	int m_wait;
}
