/*
 * Runs a boss actor that starts at (320, 960), eases toward a point on an orbit, narrows its
 * vertical range, pauses, then circles the screen centre firing bullet patterns until enough hits
 * destroy it. Update runs one step per frame. It applies any hit that TryHit flagged since
 * BeginHitTest, advances the phase machine, computes and clamps an orbit point, and moves the body
 * part of the way toward it. The constructor raises the session's BossCount and spawns rings of
 * hazards around the body; Remove releases the body and lowers the count again.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

/// <summary>
/// ボス敵（0号）
/// </summary>
class Boss : Actor, IENDamaged, IWGHanged
{
	/// <summary>
	/// Score added once, when health reaches zero.
	/// </summary>
	const int SCORE = 10000;
	const int STAY = 16;
	const int OUT_WAIT = 32;
	const float EDGE = 48.0f;
	const float DIVIDE = 200.0f;

	/// <summary>
	/// Built with this boss and unlinked in Remove; its IsHittable flag stays false until the
	/// attack phase begins.
	/// </summary>
	private DamagedBody target;
	private TargetList targetList;
	protected Target body;
	protected ECvec position;
	protected float angle;
	protected float speed;
	protected float radius;
	/// <summary>
	/// Half-height of the allowed vertical band around y 240. In phase 0 it falls by one per update
	/// from 400 and then stays at 159.
	/// </summary>
	protected float spread;
	protected int phase;
	protected int timer;
	protected Ids.CellKind sprite;
	protected int shots;
	protected BulletPatternRunner pattern;
	protected bool wasHit;

	public Boss()
		: base(5)
	{
		target = new DamagedBody(this, 1u);
		targetList = new TargetList(this);
		pattern = new BulletPatternRunner();

		// Matched by the decrement in Remove.
		SessionLocator.Current().BossCount++;

		// ボスの本体の実体を生成
		body = new Target();
		body.Armed = false;

		// 地点
		body.Position = new ECvec(320, 960, 0);
		position = body.Position;

		angle = 0;
		// Random sign that fixes the orbit direction for the whole fight.
		speed = VecMath.Sign(VecMath.RandomSigned());
		radius = 232;
		spread = 400;

		// 行動パターン
		phase = 0;
		timer = 0;

		sprite = Ids.CellKind.BOSS;
		shots = 0;
		pattern.Stop();
		// Health works as a hit count: each update that saw a hit removes one point, so 32 such
		// updates destroy the boss.
		body.Health = OUT_WAIT;

		wasHit = false;
		// Shots cannot register and the body stays unarmed until phase 1 ends.
		target.IsHittable = false;

		// Called after body exists because every hazard is given the body.
		SpawnHazards();
	}

	public override void Remove()
	{
		// Releases body and undoes the BossCount increment from the constructor before unlinking
		// both lists.
		RefCounted.Release(body);
		SessionLocator.Current().BossCount--;
		target.Unlink();
		targetList.Unlink();
		base.Remove();
	}

	~Boss()
	{
	}

	public override bool Update()
	{
		ECvec temp, sa;

		// ダメージを受けた場合
		if (wasHit)
		{
			// Only one point is lost per update, however many shots hit that frame, because TryHit
			// only sets a flag.
			body.Health -= 1;
			wasHit = false;

			if (body.Health <= 0)
			{
				temp = body.Position;
				Debris.FireBurst(ref temp, 2, 8);

				temp = body.Position;
				ExpItem.SpawnRings(ref temp, 16);

				SessionLocator.Current().AddScore(SCORE);

				// ボスを倒した音
				SoundManager.Request(SoundManager.SoundEffect.BOSS_BREAK);

				// The burst, rings, score and sound happen once here; false tells the caller the
				// boss is finished.
				return false;
			}
		}

		//-------------------------------
		// ボス行動の中核

		switch (phase)
		{
			// Phase 0 narrows spread by one per update. Starting at 400, it drops below 160 on the
			// 241st update, and then a 120-update pause begins.
			case 0:
				spread--;
				if (spread < 160)
				{
					timer = 120;
					phase += 1;
				}
				break;

			// After the pause the boss becomes hittable and armed, and bullet pattern 5 starts.
			case 1:
				if (--timer <= 0)
				{
					target.IsHittable = true;
					body.Armed = true;
					pattern.Begin(5, 0);

					phase += 1;
				}
				break;

			// Orbit phase: each update, angle advances by VecMath.Inverse(1200) of a full turn, in
			// the direction of speed's sign.
			case 2:
				angle += VecMath.Inverse(1200) * MathConstants.TwoPi * speed;
				break;
		}

		// Orbit point on a circle of radius 232 around (320, 240); at angle 0 it is (320, 472).
		VecMath.Set(out position,
			-VecMath.Sin(angle) * radius + 320,
			VecMath.Cos(angle) * radius + 240,
			0);

		//移動制限
		position.X = VecMath.Clamp(position.X, 120, 120 + 400);
		// X stays within 120..520 and Y within spread of 240. Once spread is 159, the angle-0
		// point at y 472 is clamped to 399.
		position.Y = VecMath.Clamp(position.Y, 240 - spread, 240 + spread);

		temp = ECvec.Subtract(position, body.Position);

		// Moves 1/16 of the gap per update. For example, from y 960 toward 472, the first step
		// lands at 929.5.
		body.Position = ECvec.Add(body.Position, ECvec.Scale(temp, 1.0f / 16.0f));

		sa = body.Position;
		// Patterns fire from the eased body position, not from the orbit point.
		pattern.UpdatePattern(ref sa, 0);

		return true;
	}

	public override void Draw()
	{
		// ボスの表示
		CellSprites.DrawCell(
			sprite,
			body.Position,
			2,
			Color.White);
	}

	public void BeginHitTest()
	{
		// Clears the flag at the start of each hit-test pass so that only hits from this pass
		// count.
		wasHit = false;
	}

	public void EndHitTest()
	{
	}

	public bool TryHit(DamagerBody a_shot)
	{
		// A hit needs the shot within EDGE plus the shot's speed of the body, compared as squared
		// distances. A speed of 8 gives a 56-pixel reach.
		ECvec temp = ECvec.Subtract(a_shot.Position, body.Position);
		float z = VecMath.SqrLength(ref temp);

		if (z < VecMath.Square(EDGE + a_shot.Speed))
		{
			wasHit = true;

			return true;
		}

		return false;
	}

	public ECvec GetPosition()
	{
		return body.Position;
	}

	public float GetRadius()
	{
		// A fixed 32, separate from the 48-based EDGE that TryHit uses.
		return 32;
	}

	void SpawnHazards()
	{
		float angleStart, step, distance, direction;
		// 3 hazards plus 2 per 8 of depth, capped at 64.
		int total = 3 + SessionLocator.Current().GetDepth() / 8 * 2;
		total = total > 64 ? 64 : total;

		distance = 48;
		direction = 1;

		int count;
		int ringMax = 5;

		// Ring k holds up to 5k hazards at distance 48k, and the direction alternates from ring to
		// ring. With 7 in total, the first ring gets 5 at distance 48 and the second gets the last
		// 2 at 96.
		while (total > 0)
		{
			count = total > ringMax ? ringMax : total;
			angleStart = VecMath.RandomSignedScaled(MathConstants.Pi);
			// Spaces the ring's hazards evenly around a random start angle.
			step = MathConstants.TwoPi / count;

			for (int n = 0; n < count; n++)
			{
				new Hazard(body, angleStart, VecMath.Inverse(320) * MathConstants.Pi * direction, distance);
				angleStart += step;
			}

			distance += 48;
			// Subtracts the full ring capacity, so a partial ring takes total to zero or below and
			// ends the loop.
			total -= ringMax;
			ringMax += 5;
			direction *= -1;
		}
	}
}
