/*
 * A decorative petal actor that moves up by the session scroll speed each update and alternates
 * between two cells as it goes. It finishes once it is above y -8.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

/// <summary>
/// 華[0]
/// </summary>
class Petal : Actor, IWGHanged
{
	public TargetList effects;
	protected ECvec position;
	protected Ids.CellKind cell;
	protected int frame;

	public Petal(ECvec a_pos) :
		base(7)
	{
		effects = new TargetList(this);

		position = a_pos;

		cell = Ids.CellKind.SAKURA0;

		frame = 0;
	}

	public override void Remove()
	{
		effects.Unlink();
		effects = null;
		base.Remove();
	}

	~Petal()
	{
	}


	/// <summary>
	/// 行動を更新する
	/// </summary>
	public override bool Update()
	{
		position.Y -= SessionLocator.Current().GetScrollSpeed();

		// Removed once it is 8 pixels past the top.
		if (position.Y < -8)
		{
			return false;
		}

		// Bit 4 of frame switches between SAKURA0 and the next cell every 16 updates.
		cell = Ids.CellKind.SAKURA0 + (frame >> 4 & 1);
		frame++;

		return true;
	}


	/// <summary>
	/// 行動を表示する
	/// </summary>
	public override void Draw()
	{
		CellSprites.DrawCellAt(
			cell, position, 0, 2, Color.White);
	}

	public override void LateUpdate()
	{
	}

	public ECvec GetPosition()
	{
		return position;
	}

	public float GetRadius()
	{
		return 16.0f;
	}

}
