/*
 * Drives the player character as a per-tick state machine. On the ground it moves from the d-pad
 * or stick and bounces off the side walls. Pressing A launches a segmented worm whose front joint
 * it holds, and once the body attaches it swings, aims and fires bolts until A is released.
 * Falling below the floor or being hit takes a life through the launched or stunned state, and at
 * zero life the finished state runs the game-over sequence. Update runs the state step, sprites
 * and aim, then integrates gravity, drag and spin, swings the tail and writes grip points and
 * position back to the body, the link and the session.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

internal class PlayerShip : Actor, IENDamaged {
	public PlayerShip() : base(9) {
		target = new DamagedBody(this, 0);
		Body = new Creature();
		Link = new Joint();
		WormFront = null;

		VecMath.Set(out Position, StartX, StartY, 0f);
		Velocity = VecMath.GetZero();

		Angle = 0f;
		SpinVelocity = 0f;
		facing = Facing.Left;
		prevFacing = facing;
		AimWeight = 1f;
		Aim = VecMath.GetZero();
		GravityOn = true;

		state = PlayerState.Grounded;
		// prevState differs from state, so the first Update resets StateTick to zero.
		prevState = PlayerState.Idle;

		StateTick = 0;
		Timer = 0;
		Direction = 0;
		Alive = true;

		HeadSprite = Ids.CellKind.HeadLeft;
		BodySprite = Ids.CellKind.BodyLeft;
		ShadowSprite = Ids.CellKind.ShadowLeft;

		FrameCount = 0;
		BoostTimer = 0;
		BounceTimer = 0;
		HurtTimer = 0;
		ShotCooldown = 0;
		ShotTime = 0;
		Tick = 0;
		AimAngle = 0f;
		Spin = 0f;
		TailVelocity = VecMath.GetZero();
		SpriteOffset = VecMath.GetZero();
		TailAnchor = VecMath.GetZero();
		TailAngle = 0f;
		TailSpeed = 0f;

		ECvec grip = Body.TargetPosition;
		ComputeGripPoint(ref grip);
		grip = Link.Position;
		ComputeGripPoint(ref grip);

		HitFlag = false;
		InvulnTimer = 0;
		target.IsHittable = true;
		hitCooldown = 0;
	}

	~PlayerShip() {
	}

	/// <summary>
	/// Releases the references it holds on the joints and the worm front, and stops the rumble
	/// controller before the base removal.
	/// </summary>
	public override void Remove() {
		// The worm front is set only once a launch has happened, so it can still be null here.
		if (WormFront != null) {
			RefCounted.Release(WormFront);
		}
		RefCounted.Release(Link);
		RefCounted.Release(Body);
		target.Unlink();
		target = null;
		feedback.Destroy();
		base.Remove();
	}

	private void StartFeedback(Attack kind) {
		// No rumble is started while the session flag IsDemo is set; the same flag also turns off
		// stick input elsewhere.
		if (!SessionLocator.Current().IsDemo) {
			InputRecorder g = InputRecorder.GetInstance();
			LinkedEntityList rumble = null;

			// Each kind builds a sequence of tweens on the two motors. Spread ramps both motors
			// 0.5 to 0.15 to 0.3 to 0 over 18 ticks, Sweep varies motor 0 over 36 ticks, Pair runs
			// both motors for 4 ticks and then motor 0 alone for 8, and Single fades motor 1 over
			// 6 ticks.
			switch (kind) {
			case Attack.Spread:
				rumble = new Sequence(true);
				rumble.Add(new Group(true).Add(
					new EasedFloatTween(feedback.GetMotor(0), 0.5f, 0.15f, 6),
					new EasedFloatTween(feedback.GetMotor(1), 0.5f, 0.15f, 6)
					));
				rumble.Add(new Group(true).Add(
					new EasedFloatTween(feedback.GetMotor(0), 0.15f, 0.3f, 6),
					new EasedFloatTween(feedback.GetMotor(1), 0.15f, 0.3f, 6)
					));
				rumble.Add(new Group(true).Add(
					new EasedFloatTween(feedback.GetMotor(0), 0.3f, 0f, 6),
					new EasedFloatTween(feedback.GetMotor(1), 0.3f, 0f, 6)
					));
				break;
			case Attack.Sweep:
				rumble = new Sequence(true);
				rumble.Add(new EasedFloatTween(feedback.GetMotor(0), 1f, 0.5f, 12));
				rumble.Add(new EasedFloatTween(feedback.GetMotor(0), 0.5f, 0.75f, 6));
				rumble.Add(new EasedFloatTween(feedback.GetMotor(0), 0.75f, 0.25f, 12));
				rumble.Add(new EasedFloatTween(feedback.GetMotor(0), 0.25f, 0f, 6));
				break;
			case Attack.Pair:
				rumble = new Sequence(true);
				rumble.Add(new Group(true).Add(
					new EasedFloatTween(feedback.GetMotor(0), 0.8f, 0.5f, 4),
					new EasedFloatTween(feedback.GetMotor(1), 1f, 0f, 4)
					));
				rumble.Add(new EasedFloatTween(feedback.GetMotor(0), 0.5f, 0f, 8));
				break;
			case Attack.Single:
				rumble = new Sequence(true);
				rumble.Add(new EasedFloatTween(feedback.GetMotor(1), 1f, 0f, 6));
				break;
			}

			// A new pattern clears whatever is still queued instead of stacking on top of it.
			if (rumble != null) {
				feedback.GetQueue().Clear();
				feedback.GetQueue().Add(rumble);
			}
		}
	}

	public override bool Update() {
		// StateTick is reset on the first Update after any state change, so each handler sees 0 on
		// its first run in a state.
		if (state != prevState) {
			prevState = state;
			StateTick = 0;
		}
		// While hitCooldown is nonzero, the grounded floor check and the boost check are skipped.
		if (hitCooldown > 0) {
			hitCooldown--;
		}

		switch (state) {
		case PlayerState.Grounded:
			UpdateGrounded();
			break;
		case PlayerState.Swinging:
			UpdateSwinging();
			break;
		case PlayerState.Stunned:
			UpdateStunned();
			break;
		case PlayerState.Launched:
			UpdateLaunched();
			break;
		case PlayerState.Finished:
			UpdateFinished();
			break;
		}
		// A change of facing adds half a turn to Spin, which flips the drawn body.
		if (facing != prevFacing) {
			prevFacing = facing;
			Spin += MathConstants.Pi;
		}

		UpdateSprites();
		UpdateAim();

		ECvec up;
		// While gravity is on, a constant pull of 0.125 along GetUp is added each tick;
		// velocity then loses 1/64 per tick as drag.
		if (GravityOn) {
			up = VecMath.GetUp();
			VecMath.AddScaled(ref Velocity, 0.125f, ref up, ref Velocity);
		}
		VecMath.SubtractScaled(ref Velocity, 0.015625f, ref Velocity, ref Velocity);
		VecMath.Add(ref Position, ref Velocity, ref Position);
		// Spin velocity decays by 1/32 per tick before it is added to Angle.
		SpinVelocity -= SpinVelocity * 0.03125f;
		Angle += SpinVelocity;

		UpdateTail();

		// The ship becomes hittable again on the tick invulnerability runs out.
		if (InvulnTimer > 0) {
			InvulnTimer--;
			if (InvulnTimer == 0) {
				target.IsHittable = true;
			}
		}

		// sync to player
		ECvec grip = Body.TargetPosition;
		// Grip points are recomputed from the position after movement and written back to the line
		// body and the link joint.
		ComputeGripPoint(ref grip);
		Body.TargetPosition = grip;
		grip = Link.Position;
		ComputeGripPoint(ref grip);
		Link.Position = grip;
		SessionLocator.Current().PlayerPosition = Position;
		// Collecting is allowed only while the body is not attached.
		SessionLocator.Current().CanCollect = !(Body.Mode == Creature.HeadMode.Attached);

		feedback.Update();

		return Alive;
	}

	public override void LateUpdate() {
		// At x 0 and x 640, adding -2 times the velocity's projection on a unit wall normal
		// reflects that component at full speed. At the top edge, y 8, the factor -1.25 leaves
		// -0.25 of the component, so the ship comes back at a quarter of its speed.
		if (Position.X < 0f) {
			Position.X = 0f;
			Velocity = ECvec.Add(Velocity, ECvec.Scale(VecMath.GetRight(), -2f * VecMath.Dot(Velocity, VecMath.GetRight())));
		}
		if (Position.X > 640f) {
			Position.X = 640f;
			Velocity = ECvec.Add(Velocity, ECvec.Scale(VecMath.GetLeft(), -2f * VecMath.Dot(Velocity, VecMath.GetLeft())));
		}
		if (Position.Y < 8f) {
			Position.Y = 8f;
			Velocity = ECvec.Add(Velocity, ECvec.Scale(VecMath.GetUp(), -1.25f * VecMath.Dot(Velocity, VecMath.GetUp())));
		}
	}

	public override void Draw() {
		// While invulnerable, the ship is drawn only when bit 2 of the timer is set, which gives
		// four ticks on and four off.
		if (InvulnTimer == 0 || (InvulnTimer >> 2 & 1) != 0) {
			CellSprites.DrawCellAt(BodySprite, Position, Spin, 2f, Color.White);
			CellSprites.DrawCellAt(ShadowSprite, TailAnchor, TailAngle, 2f, Color.White);
			CellSprites.DrawCellAt(HeadSprite, Position, Angle, 2f, Color.White);
		}
		if (ShotTime > 0) {
			ECvec muzzle;
			VecMath.Set(out muzzle, -VecMath.Sin(Spin), VecMath.Cos(Spin), 0f);
			VecMath.AddScaled(ref Position, 40f, ref muzzle, ref muzzle);
			// The flash sits 40 units ahead along Spin and alternates between two cells every two
			// ticks.
			CellSprites.DrawCellAt(Ids.CellKind.Flash + (Tick >> 1 & 1), muzzle, Spin, 2f, Color.White);
		}
	}

	public void BeginHitTest() {
		// TryHit sets HitFlag, and the state handlers read and clear it.
		HitFlag = false;
	}

	public void EndHitTest() {
	}

	public bool TryHit(DamagerBody shot) {
		ECvec offset = ECvec.Subtract(shot.Position, Position);
		float distance = VecMath.SqrLength(ref offset);
		// Squared distances are compared, with the radius widened by the shot speed. A speed of 4
		// gives a hit when the squared distance is below (8 + 4)² = 144.
		if (distance < VecMath.Square(HitRadius + shot.Speed)) {
			HitFlag = true;
			return true;
		} else {
			return false;
		}
	}

	private void UpdateGrounded() {
		// Spin is damped by 1/8, then a torque from the heading crossed with up turns Angle back
		// toward the up direction.
		SpinVelocity -= SpinVelocity * 0.125f;
		ECvec torque;
		ECvec heading;
		VecMath.Set(out heading, -VecMath.Sin(Angle), VecMath.Cos(Angle), 0f);
		VecMath.Cross(heading, VecMath.GetUp(), out torque);
		SpinVelocity += 0.0625f * torque.Z;

		// The d-pad wins over the stick. The stick's x is ignored inside a dead zone of 0.3 and is
		// not read at all in demo mode.
		float move = 0f;
		if ((InputHelper.GetButtons() & InputHelper.DPadLeft) != 0u) {
			move = -1f;
		}
		else if ((InputHelper.GetButtons() & InputHelper.DPadRight) != 0u) {
			move = 1f;
		}
		else {
			if (!SessionLocator.Current().IsDemo) {
				move = InputHelper.GetLeftThumbStick().X;
				if (Math.Abs(move) <= 0.3f) {
					move = 0f;
				}
			}
		}
		if (move < 0f) {
			// During a bounce, input does not change the facing or the body sprite.
			if (BounceTimer == 0) {
				facing = Facing.Left;
				BodySprite = Ids.CellKind.BodyLeft;
			}
			Velocity.X -= Acceleration;
			// Running into a side wall snaps the ship onto it, sets velocity to (±12, -6) pointing
			// away, turns the ship around and starts a 48-tick bounce.
			if (Position.X + Velocity.X < 0f) {
				Position.X = 0f;
				VecMath.Set(out Velocity, BounceSpeedX, BounceSpeedY, 0f);
				facing = Facing.Right;
				BounceTimer = BounceTime;
				SoundManager.Request(SoundManager.SoundEffect.Bounce);
				StartFeedback(Attack.Single);
			}
		}
		else if (move > 0f) {
			if (BounceTimer == 0) {
				facing = Facing.Right;
				BodySprite = Ids.CellKind.BodyRight;
			}
			Velocity.X += Acceleration;
			if (Position.X + Velocity.X > 640f) {
				Position.X = 640f;
				VecMath.Set(out Velocity, -BounceSpeedX, BounceSpeedY, 0f);
				facing = Facing.Left;
				BounceTimer = BounceTime;
				SoundManager.Request(SoundManager.SoundEffect.Bounce);
				StartFeedback(Attack.Single);
			}
		}
		// A launch needs the body Ready and A newly pressed this tick.
		if ((Body.Mode == Creature.HeadMode.Ready) && (InputHelper.GetPressedButtons() & InputHelper.ButtonA) != 0u) {
			// Buttons / 256 & 15 takes four d-pad bits as an index into aimAngles. With no d-pad
			// input, the default angle is π/2 when facing left and 3π/2 when facing right.
			uint pad = InputHelper.GetButtons() / 256u & 15u;
			float launchAngle = facing == Facing.Left ? MathConstants.HalfPi : 4.712389f;
			if (pad != 0u) {
				launchAngle = aimAngles[pad];
			} else {
				if (!SessionLocator.Current().IsDemo) {
					Vector2 stick = InputHelper.GetLeftThumbStick();
					float strength = stick.X * stick.X + stick.Y * stick.Y;
					if (strength > 0.09f) {
						strength = (float)Math.Sqrt(strength) - 0.3f;
						strength /= 0.7f;
						// Stick deflection past 0.3 (squared, 0.09) gives the launch angle 3π/2
						// minus atan2(y, x).
						launchAngle = 4.712389f - (float)Math.Atan2(stick.Y, stick.X);
					}
				}
			}
			Body.targetReached = false;
			SegmentedWorm worm = new SegmentedWorm(Body, Position, launchAngle, Link);
			// The old front's reference is released before the new one is taken, so exactly one
			// reference is held.
			if (WormFront != null) {
				RefCounted.Release(WormFront);
			}
			WormFront = worm.FrontAnchor();
			RefCounted.AddRef(WormFront);
			BoostTimer = 0;
			BounceTimer = 0;
			HurtTimer = 0;

			SoundManager.Request(SoundManager.SoundEffect.Launch);
		}
		// Attachment takes priority, so the handler switches to swinging and returns before the
		// floor, hit and boost checks.
		if (Body.Mode == Creature.HeadMode.Attached) {
			StartFeedback(Attack.Pair);
			state = PlayerState.Swinging;
			return;
		}
		// Dropping below FloorY costs a life through the launched state.
		if (Position.Y > FloorY && hitCooldown == 0) {
			hitCooldown = 3;
			StartFeedback(Attack.Sweep);
			HitFlag = false;
			target.IsHittable = false;

			state = PlayerState.Launched;
		}

		// A hit flagged this tick overrides the launched state set just above.
		if (HitFlag) {
			StartFeedback(Attack.Sweep);
			HitFlag = false;
			target.IsHittable = false;

			state = PlayerState.Stunned;
		}

		// Boost when the tracker is low enough and lies within 48 on y and 56 on x: an upward
		// kick, a score of 100, and DropTracker tells the tracker to drop.
		if (SessionLocator.Current().TrackerInReach && hitCooldown == 0) {
			ECvec d = ECvec.Subtract(SessionLocator.Current().TrackerPosition, Position);
			if (d.Y < 48f && VecMath.Abs(d.X) < 56f) {
				hitCooldown = 3;
				StartFeedback(Attack.Spread);
				// A y velocity of -16 throws the ship upward against the per-tick pull of 0.125.
				Velocity.Y = -16f;
				BoostTimer = BoostTime;
				SessionLocator.Current().DropTracker = true;
				SessionLocator.Current().AddScore(BoostScore);
				SoundManager.Request(SoundManager.SoundEffect.Boost);
			}
		}
	}

	private void UpdateSwinging() {
		// On the first swinging tick, the aim is reset and the current d-pad index is recorded.
		if (StateTick == 0) {
			AimWeight = 1f;
			Aim = VecMath.GetZero();
			Direction = InputHelper.GetButtons() / 256u & 15u;
			StateTick++;
		}

		ECvec offset;
		ECvec toBody;
		ECvec torque;
		float length;

		uint pad = InputHelper.GetButtons() / 256u & 15u;
		float aimAngle;
		// A d-pad direction pushes at full strength 1 along its table angle. The stick pushes with
		// a strength scaled from the dead zone edge, so a deflection of 0.65 gives (0.65 - 0.3) /
		// 0.7 = 0.5. Either one keeps shooting for 20 ticks, with the gun pointing opposite to the
		// push.
		if (pad != 0u) {
			aimAngle = aimAngles[pad];

			VecMath.Set(out Aim, -VecMath.Sin(aimAngle), VecMath.Cos(aimAngle), 0f);
			VecMath.ScaleInPlace(1f, ref Aim);
			VecMath.Add(ref Velocity, ref Aim, ref Velocity);
			AimWeight = 0f;
			ShotTime = ShotDuration;
			AimAngle = aimAngle + MathConstants.Pi;
		} else if (!SessionLocator.Current().IsDemo) {
			Vector2 stick = InputHelper.GetLeftThumbStick();
			float strength = stick.X * stick.X + stick.Y * stick.Y;
			if (strength > 0.09f) {
				strength = (float)Math.Sqrt(strength) - 0.3f;
				strength /= 0.7f;

				aimAngle = 4.712389f - (float)Math.Atan2(stick.Y, stick.X);

				VecMath.Set(out Aim, -VecMath.Sin(aimAngle), VecMath.Cos(aimAngle), 0f);
				VecMath.ScaleInPlace(strength, ref Aim);
				VecMath.Add(ref Velocity, ref Aim, ref Velocity);
				AimWeight = 0f;
				ShotTime = ShotDuration;
				AimAngle = aimAngle + MathConstants.Pi;
			}
		}
		Direction = pad;

		// When the body is farther than Body.Radius from its target, the ship is shifted by the
		// excess along that offset. Its velocity along the offset is then reduced by 1.05 times,
		// leaving -0.05 of it, so that component reverses slightly.
		offset = ECvec.Subtract(Body.Position, Body.TargetPosition);
		length = VecMath.Length(ref offset);
		if (length > Body.Radius) {
			VecMath.Normalize(ref offset);
			Position = ECvec.Add(Position, ECvec.Scale(offset, length - Body.Radius));
			Velocity = ECvec.Add(Velocity, ECvec.Scale(ECvec.Scale(offset, -1.05f), VecMath.Dot(offset, Velocity)));
		}

		// Past 8 units between the worm front and the body target, 3/64 of the velocity along that
		// line is removed and a torque from it adds spin.
		offset = ECvec.Subtract(WormFront.Position, Body.TargetPosition);
		length = VecMath.Length(ref offset);
		if (length > 8f) {
			VecMath.Normalize(ref offset);
			Velocity = ECvec.Add(Velocity, ECvec.Scale(offset, -0.046875f * VecMath.DotRef(ref offset, ref Velocity)));
			toBody = ECvec.Subtract(Body.TargetPosition, Position);
			VecMath.Normalize(ref toBody);
			VecMath.Cross(toBody, offset, out torque);
			SpinVelocity += torque.Z * 0.03125f;
		}

		// Releasing A or a retracting body ends the swing and marks the body target as reached.
		if ((InputHelper.GetButtons() & InputHelper.ButtonA) == 0u || Body.Mode == Creature.HeadMode.Retracting) {
			state = PlayerState.Grounded;
			Body.targetReached = true;
		}

		// Unlike the grounded check, this floor check does not wait on hitCooldown.
		if (Position.Y > FloorY) {
			hitCooldown = 3;
			StartFeedback(Attack.Sweep);
			Body.targetReached = true;
			HitFlag = false;
			target.IsHittable = false;

			state = PlayerState.Launched;
		}

		if (HitFlag) {
			StartFeedback(Attack.Sweep);
			Body.targetReached = true;
			HitFlag = false;
			target.IsHittable = false;

			state = PlayerState.Stunned;
		}
	}

	private void UpdateStunned() {
		// On entry the ship stops, gravity turns off, a life is taken and invulnerability starts
		// for 180 ticks. Timer 8 is decremented on the entry tick as well, so the knockback comes
		// on the eighth stunned tick.
		switch (StateTick) {
		case 0:
			Body.targetReached = true;
			Velocity = VecMath.GetZero();
			GravityOn = false;
			Timer = 8;
			InvulnTimer = InvulnTime;
			HurtTimer = HurtTime;
			SessionLocator.Current().Life -= 1;
			SoundManager.Request(SoundManager.SoundEffect.Hit);
			StateTick++;
			break;
		case 1:
			break;
		default:
			return;
		}

		if (--Timer <= 0) {
			// The knockback is (6, -6) when facing left and (-6, -6) when facing right. Afterwards
			// the ship returns to the ground state, or to finished at zero life.
			float side = facing == Facing.Left ? -1f : 1f;
			VecMath.Set(out Velocity, -6f * side, -6f, 0f);
			GravityOn = true;
			if (SessionLocator.Current().Life > 0) {
				state = PlayerState.Grounded;
			} else {
				state = PlayerState.Finished;
			}
		}
	}

	private void UpdateLaunched() {
		// This state lasts one tick: it sets (3, -16) when facing left or (-3, -16) when facing
		// right, takes a life, starts invulnerability and leaves on the same tick.
		float side = facing == Facing.Left ? -1f : 1f;
		VecMath.Set(out Velocity, -3f * side, -16f, 0f);
		InvulnTimer = InvulnTime;
		HurtTimer = HurtTime;
		SessionLocator.Current().Life -= 1;
		SoundManager.Request(SoundManager.SoundEffect.Hit);
		if (SessionLocator.Current().Life > 0) {
			state = PlayerState.Grounded;
		} else {
			state = PlayerState.Finished;
		}
	}

	private void UpdateFinished() {
		// The game-over steps run by StateTick. Step 1 waits for downward motion, step 2 waits for
		// the floor and explodes there, step 3 counts 120 ticks and then ends play, and step 4
		// makes Update return false once the ship falls past y 608.
		if (StateTick == 0) {
			// The 3600-tick timers keep the ship blinking, unhittable and hurt-faced for the rest
			// of the sequence.
			InvulnTimer = GameOverTime;
			HurtTimer = GameOverTime;
			SessionLocator.Current().IsGameOver = true;
			StateTick++;
		}

		switch (StateTick) {
		case 1:
			if (Velocity.Y > 0f) {
				StateTick++;
			}
			break;
		case 2:
			if (Position.Y > FloorY) {
				ECvec blast = Position;
				blast.Y = FloorY;
				new Explosion(blast, 4f);
				SoundManager.Request(SoundManager.SoundEffect.Explode);
				Timer = 120;
				StateTick++;
			}
			break;
		case 3:
			if (--Timer <= 0) {
				SessionLocator.Current().IsPlaying = false;
				StateTick++;
			}
			break;
		case 4:
			if (Position.Y > 608f) {
				Alive = false;
			}
			break;
		}
	}

	private void ComputeGripPoint(ref ECvec point) {
		RotationTransform rotation = new RotationTransform();
		float side = facing == Facing.Left ? -1f : 1f;
		// The point is 16 units to the facing side, rotated by Angle and added to Position. Facing
		// left at Angle 0, it lands at Position + (-16, 0).
		VecMath.Set(out point, side * 16f, 0f, 0f);
		rotation.SetRotation(Angle);
		rotation.TransformPoint(ref point);
		VecMath.Add(ref point, ref Position, ref point);
	}

	private void UpdateSprites() {
		FrameCount++;
		// Bit 3 of FrameCount toggles every 8 ticks, which alternates the head cell and nudges its
		// offset by one.
		int blink = (int)(FrameCount >> 3 & 1);

		if (Body.Mode == Creature.HeadMode.Ready) {
			HeadSprite = facing == Facing.Left ? Ids.CellKind.HeadLeft : Ids.CellKind.HeadRight;
			HeadSprite += blink;
			VecMath.Set(out SpriteOffset, -7f, -18f + blink, 0f);

			// Later checks override earlier ones, so hurt beats bounce and bounce beats boost.
			// These three timers count down only here, and only while the body is Ready.
			if (BoostTimer > 0) {
				HeadSprite = facing == Facing.Left ? Ids.CellKind.HeadBoostLeft : Ids.CellKind.HeadBoostRight;
				VecMath.Set(out SpriteOffset, -7f, -22f, 0f);
				BoostTimer--;
			}
			if (BounceTimer > 0) {
				HeadSprite = facing == Facing.Left ? Ids.CellKind.HeadBounceLeft : Ids.CellKind.HeadBounceRight;
				VecMath.Set(out SpriteOffset, -2f, -18f, 0f);
				BounceTimer--;
			}
			if (HurtTimer > 0) {
				HeadSprite = facing == Facing.Left ? Ids.CellKind.HeadHurtLeft : Ids.CellKind.HeadHurtRight;
				HeadSprite += blink;
				VecMath.Set(out SpriteOffset, -12f, -18f + blink, 0f);
				HurtTimer--;
			}
		} else {
			HeadSprite = facing == Facing.Left ? Ids.CellKind.HeadDeadLeft : Ids.CellKind.HeadDeadRight;
			VecMath.Set(out SpriteOffset, -7f, -18f, 0f);
		}
		if (state == PlayerState.Swinging && ShotTime > 0) {
			HeadSprite = facing == Facing.Left ? Ids.CellKind.HeadAimLeft : Ids.CellKind.HeadAimRight;
			VecMath.Set(out SpriteOffset, -7f, -17f, 0f);
		}

		// Offsets are given in cell pixels and doubled to match the 2x drawing scale.
		VecMath.ScaleInPlace(2f, ref SpriteOffset);
	}

	private void UpdateAim() {
		ECvec aim;
		ECvec toBody;
		ECvec torque;
		// While shooting, Spin turns to the bisector of the aim direction and the direction to the
		// body target. When shooting stops, Spin eases toward the body target by a cross-product
		// torque.
		if (ShotTime > 0) {
			VecMath.Set(out aim, -VecMath.Sin(AimAngle), VecMath.Cos(AimAngle), 0f);
			toBody = ECvec.Subtract(Body.TargetPosition, Position);
			VecMath.Normalize(ref toBody);
			VecMath.Cross(toBody, aim, out torque);
			SpinVelocity += torque.Z * 0.0625f;
			VecMath.Add(ref aim, ref toBody, ref aim);
			Spin = VecMath.Atan2Angle(-aim.X, aim.Y);
			// ShotCooldown starts at zero, so the first bolt fires on the first shooting tick and
			// then every 4 ticks, 40 units ahead along Spin.
			if (--ShotCooldown <= 0) {
				VecMath.Set(out aim, -VecMath.Sin(Spin), VecMath.Cos(Spin), 0f);
				VecMath.AddScaled(ref Position, 40f, ref aim, ref aim);
				new Bolt(aim, Spin);
				ShotCooldown = ShotInterval;
				SoundManager.Request(SoundManager.SoundEffect.Shot);
			}
			ShotTime--;
		} else {
			VecMath.Set(out aim, -VecMath.Sin(Spin), VecMath.Cos(Spin), 0f);
			toBody = ECvec.Subtract(Body.TargetPosition, Position);
			VecMath.Normalize(ref toBody);
			VecMath.Cross(aim, toBody, out torque);
			Spin += torque.Z * 0.125f;
		}
		Tick++;
	}

	private void UpdateTail() {
		RotationTransform rotation = new RotationTransform();
		ShadowSprite = facing == Facing.Left ? Ids.CellKind.ShadowLeft : Ids.CellKind.ShadowRight;

		ECvec tail;
		ECvec drag;
		ECvec torque;
		float side = facing == Facing.Left ? -1f : 1f;
		// SpriteOffset is mirrored for the facing and rotated in place, then added to Position to
		// give TailAnchor.
		SpriteOffset.X *= side;

		rotation.SetRotation(Angle);
		rotation.TransformPoint(ref SpriteOffset);
		VecMath.Add(ref SpriteOffset, ref Position, ref TailAnchor);

		VecMath.Set(out tail, -VecMath.Sin(TailAngle), VecMath.Cos(TailAngle), 0f);
		// The tail turns toward a pull made of up plus the velocity scaled by -0.5. Its angular
		// speed gains 1/64 of the cross-product torque and loses 1/8 each tick.
		VecMath.ScaleTo(-0.5f, Velocity, out drag);
		drag = ECvec.Add(drag, VecMath.GetUp());

		VecMath.Cross(tail, drag, out torque);
		TailSpeed += 0.015625f * torque.Z;
		TailSpeed -= 0.125f * TailSpeed;

		TailAngle += TailSpeed;
	}

	private const float StartX = 320f;
	private const float StartY = 0f;
	private const float BounceSpeedX = 12f;
	private const float BounceSpeedY = -6f;
	private const float Acceleration = 0.25f;
	private const int ShotInterval = 4;
	private const int ShotDuration = 20;
	private const float HitRadius = 8f;
	private const int InvulnTime = 180;
	/// <summary>
	/// Going below this y costs a life on the ground or while swinging, and it also triggers the
	/// final explosion.
	/// </summary>
	private const float FloorY = 432f;
	private const int BoostTime = 32;
	private const int BounceTime = 48;
	private const int HurtTime = 48;
	private const int GameOverTime = 3600;
	private const int BoostScore = 100;

	private DamagedBody target;
	protected Creature Body;
	protected Joint Link;
	protected Joint WormFront;
	protected ECvec Position;
	protected ECvec Velocity;
	protected float Angle;
	protected float SpinVelocity;
	private Facing facing;
	private Facing prevFacing;
	protected float AimWeight;
	protected ECvec Aim;
	protected bool GravityOn;
	private PlayerState state;
	private PlayerState prevState;
	protected int StateTick;
	protected int Timer;
	protected uint Direction;
	protected bool Alive;
	protected Ids.CellKind HeadSprite;
	protected Ids.CellKind BodySprite;
	protected Ids.CellKind ShadowSprite;
	protected uint FrameCount;
	protected int BoostTimer;
	protected int BounceTimer;
	protected int HurtTimer;
	protected int ShotCooldown;
	protected int ShotTime;
	protected int Tick;
	protected float AimAngle;
	protected float Spin;
	protected ECvec TailVelocity;
	protected ECvec SpriteOffset;
	protected ECvec TailAnchor;
	protected float TailAngle;
	protected float TailSpeed;
	protected bool HitFlag;
	protected int InvulnTimer;
	private int hitCooldown;
	/// <summary>
	/// Indexed by the 4-bit d-pad value Buttons / 256 &amp; 15. The angles are in radians, in
	/// multiples of π/4, and many indices hold 0.
	/// </summary>
	private float[] aimAngles = new float[] {
		0f, 3.1415927f, 0f, 0f,
		1.5707964f, 2.3561945f, 0.7853982f, 0f,
		4.712389f, 3.926991f, 5.4977875f, 0f,
		0f, 0f, 0f, 0f,
	};
	private RumbleController feedback = new RumbleController();

	private enum PlayerState {
		Grounded,
		Swinging,
		Stunned,
		Launched,
		Finished,
		/// <summary>
		/// Used only as the initial prevState, to force a StateTick reset on the first Update.
		/// </summary>
		Idle,
	}

	private enum Facing {
		Left,
		Right,
		Center,
	}

	private enum Attack {
		Pair,
		Sweep,
		Spread,
		Single,
	}
}
