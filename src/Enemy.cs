/*
 * Runs a mid-sized enemy that sweeps across the screen twice and then leaves. It bobs up and down
 * and fires bullet pattern 2, and three hits destroy it. Update applies any hit that TryHit
 * flagged, advances a phase machine that moves targetX, then eases position.X toward targetX. The
 * starting side chooses between two mirrored phase sequences. EnemyCount is raised on construction
 * and lowered in Remove.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

/// <summary>
/// 中ボス（0号）
/// </summary>
class Enemy : Actor, IENDamaged, IWGHanged
{
	const int SCORE = 100;
	const int MOVE_COUNT = 3;
	const int FLASH_MAX = 3;
	const float RADIUS = 32;
	const float SCALING = 2;

	private DamagedBody target;
	private TargetList targetList;
	protected ECvec position;
	protected float targetX;
	protected float baseY;
	protected int phase;
	protected Ids.CellKind sprite;
	protected float wavePhase;
	protected BulletPatternRunner pattern;
	/// <summary>
	/// Each update that saw a hit costs one life.
	/// </summary>
	protected int lives;
	protected bool wasHit;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public Enemy(ECvec a_pos)
		: base(5)
	{
		target = new DamagedBody(this, 1u);
		targetList = new TargetList(this);
		pattern = new BulletPatternRunner();

		SessionLocator.Current().EnemyCount++;

		position = a_pos;

		// 地点
		targetX = position.X;
		baseY = position.Y;

		// Starting right of x 320 uses phases 0 to 2 (sweep left, sweep right, exit left).
		// Otherwise phases 10 to 12 mirror them and exit right.
		if (position.X > 320)
		{
			phase = 0;
		}
		else
		{
			phase = 1 * 10;
		}

		sprite = Ids.CellKind.MIDDLE_BOSS_LEFT;
		wavePhase = 0;

		pattern = new BulletPatternRunner();
		pattern.Begin(2, 64);

		lives = 3;
		wasHit = false;
		// Hittable from the first frame.
		target.IsHittable = true;
	}


	public override void Remove()
	{
		target.Unlink();
		targetList.Unlink();
		SessionLocator.Current().EnemyCount--;
		base.Remove();
	}

	~Enemy()
	{
	}


	/// <summary>
	/// 行動を更新する
	/// </summary>
	public override bool Update()
	{
		if (wasHit == true)
		{
			lives--;
			wasHit = false;

			if (lives <= 0)
			{
				// Rewards happen once; false then tells the caller the enemy is finished.
				Debris.FireBurst(ref position, 0.7f, 8);
				ExpItem.SpawnRings(ref position, 3);

				// １体撃破ボーナス
				SessionLocator.Current().AddScore(SCORE);

				SoundManager.Request(SoundManager.SoundEffect.MIDDLE_BOSS_BREAK);

				return false;
			}
		}

		// 行動パターン決定と実行
		switch (phase)
		{
			case 0:
				// targetX moves 2 per update; starting from 400, it passes below 80 after 161
				// updates.
				targetX -= 2;

				if (targetX < 80)
				{
					phase += 1;
				}
				break;

			case 1:
				targetX += 2;

				if (targetX > 560)
				{
					phase += 1;
				}
				break;

			case 2:
				targetX -= 2;

				// The exit test uses the eased position rather than targetX, so the enemy leaves
				// only once it is actually past x -32.
				if (position.X < -32)
				{
					return false;
				}
				break;

			case 10:
				targetX += 2;

				if (targetX > (560))
				{
					phase += 1;
				}
				break;

			case 11:
				targetX -= 2;

				if (targetX < 80)
				{
					phase += 1;
				}
				break;

			case 12:
				targetX += 2;

				// Mirrored exit once past x 640 + 32.
				if (position.X > 640 + 32)
				{
					return false;
				}
				break;
		}


		// Bobs 2 pixels around baseY; wavePhase gains Pi/12 per update, giving a full cycle every
		// 24 updates.
		position.Y = baseY + VecMath.Sin(wavePhase) * SCALING;
		wavePhase += MathConstants.PiOver12;


		float speed;
		speed = targetX - position.X;

		// Closes 1/32 of the gap to targetX each update, so a 64-pixel gap moves 2 pixels.
		position.X += speed / 32.0f;

		// Facing follows the sign of the gap; a gap of zero shows the left-facing cell.
		if (speed > 0)
		{
			sprite = Ids.CellKind.MIDDLE_BOSS_RIGHT;
		}
		else
		{
			sprite = Ids.CellKind.MIDDLE_BOSS_LEFT;
		}

		pattern.UpdatePattern(ref position, 0);

		return true;
	}


	/// <summary>
	/// 行動を表示する
	/// </summary>
	public override void Draw()
	{
		CellSprites.DrawCell(
			sprite, position, 2, Color.White);
	}


	public void BeginHitTest()
	{
		wasHit = false;
	}

	public void EndHitTest()
	{
	}


	/// <summary>
	/// 当たり判定
	/// </summary>
	public bool TryHit(DamagerBody a_shot)
	{
		ECvec temp = ECvec.Subtract(a_shot.Position, position);
		float r = VecMath.SqrLength(ref temp);

		// Hit reach is RADIUS plus the shot's speed, compared as squared distances.
		if (r < VecMath.Square(RADIUS + a_shot.Speed))
		{
			wasHit = true;

			return true;
		}

		return false;
	}


	/// <summary>
	/// 画面情報取得
	/// </summary>
	public ECvec GetPosition()
	{
		return position;
	}

	/// <summary>
	/// 判定大きさの取得
	/// </summary>
	public float GetRadius()
	{
		// A fixed 16, independent of the 32 that TryHit uses.
		return 16.0f;
	}
}
