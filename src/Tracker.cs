/*
 * Moves a hovering target that sweeps back and forth around the player's x and bobs around its
 * starting height. Each tick it publishes its position and whether it is within reach to the
 * session. When the player's boost sets DropTracker, it clears the flag and gets a downward y
 * drift of 8. It cycles through its animation cells and always returns true from Update.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

internal class Tracker : Actor {
	/// <summary>
	/// TargetX starts at the anchor's x and is used as a horizontal target.
	/// </summary>
	public Tracker(ECvec position) : base(8) {
		Anchor = position;
		Drift = VecMath.GetZero();
		BaseY = Anchor.Y;
		Phase = 0f;
		TargetX = Anchor.X;
		Direction = 0;
		Frame = Ids.CellKind.TrackerFirst;
		FrameTicks = 0;
	}

	~Tracker() {
	}

	public override bool Update() {
		// The pre-increment with > 4 advances the frame on every fifth tick and wraps it back to
		// the first cell.
		if (++FrameTicks > 4) {
			Frame++;
			FrameTicks = 0;
			if (Frame > Ids.CellKind.TrackerLast) {
				Frame = Ids.CellKind.TrackerFirst;
			}
		}

		if (SessionLocator.Current().DropTracker) {
			SessionLocator.Current().DropTracker = false;
			Drift.Y = 8f;
		}
		// TargetX moves 2 per tick and turns around 64 past the player's x on each side, so the
		// sweep follows the player.
		if (Direction == 0) {
			TargetX -= Step;
			if (TargetX < SessionLocator.Current().PlayerPosition.X - Range) {
				Direction = 1;
			}
		} else {
			TargetX += Step;
			if (TargetX > SessionLocator.Current().PlayerPosition.X + Range) {
				Direction = 0;
			}
		}

		// Horizontal drift is replaced each tick, not accumulated: it is 1/32 of the distance to
		// TargetX, so 64 away gives 2 per tick.
		Drift.X = (TargetX - Anchor.X) * 0.03125f;

		// Vertical drift is pushed by MathConstants.Sixth toward a level that bobs 4 around BaseY.
		// All drift then loses 1/16 per tick, which damps the bobbing.
		if (Anchor.Y > BaseY + VecMath.Sin(Phase)*4) {
			Drift.Y += -MathConstants.Sixth;
		} else {
			Drift.Y += MathConstants.Sixth;
		}
		Phase += 0.125f;

		VecMath.SubtractScaled(ref Drift, 0.0625f, ref Drift, ref Drift);

		VecMath.Add(ref Anchor, ref Drift, ref Anchor);
		SessionLocator.Current().TrackerPosition = Anchor;

		// The tracker is in reach only while it is less than 32 below BaseY, so after a drop it
		// stays out of reach until it rises back.
		if (Anchor.Y < BaseY + 32f) {
			SessionLocator.Current().TrackerInReach = true;
		} else {
			SessionLocator.Current().TrackerInReach = false;
		}
		return true;
	}

	public override void Draw() {
		CellSprites.DrawCell(Frame, Anchor, 2f, Color.White);
	}

	public override void LateUpdate() {
	}

	private const float Step = 2f;
	private const float Range = 64f;

	protected ECvec Anchor;
	protected ECvec Drift;
	protected float BaseY;
	protected float Phase;
	protected float TargetX;
	protected int Direction;
	protected Ids.CellKind Frame;
	protected int FrameTicks;
}
