/*
 * An orbiting enemy part that circles a shared Target at a fixed radius and fires a bullet pattern
 * from a muzzle point rotated with its angle. It becomes hittable only once the target is armed.
 * While alive it adds its durability to the target's health, and it subtracts that amount when it
 * dies. Hit tests only set a per-frame flag; Update turns the flag into one point of damage, so
 * several shots in one frame count once.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

internal class Hazard : Actor, IENDamaged, IWGHanged
{
	private const int ScoreValue = 500;

	private const int ItemCount = 2;

	private const int Durability = 16;

	private const float HitRadius = 32f;

	private DamagedBody hitTarget;

	private TargetList targetEntry;

	protected Target target;

	protected float angle;

	protected float angularSpeed;

	protected float orbitRadius;

	protected ECvec position;

	protected int phase;

	protected int stage;

	protected Ids.CellKind spriteId;

	protected int fireTick;

	protected BulletPatternRunner trail;

	protected int hitCount;

	protected bool hitThisFrame;

	public Hazard(Target owner, float startAngle, float speed, float radius) : base(4)
	{
		hitTarget = new DamagedBody(this, 1u);
		targetEntry = new TargetList(this);
		trail = new BulletPatternRunner();
		target = owner;
		RefCounted.AddRef(target);
		target.Health += Durability;
		angle = startAngle;
		angularSpeed = speed;
		orbitRadius = radius;
		// Angle 0 places it at (0, radius) from the target; angle grows by angularSpeed every
		// tick.
		VecMath.Set(out position, -VecMath.Sin(angle) * orbitRadius, VecMath.Cos(angle) * orbitRadius, 0f);
		position = ECvec.Add(position, target.Position);
		phase = 0;
		stage = 0;
		spriteId = Ids.CellKind.CE_HAZARD;
		fireTick = 0;
		trail.Stop();
		hitCount = Durability;
		hitThisFrame = false;
		hitTarget.IsHittable = false;
	}

	public override void Remove()
	{
		RefCounted.Release(target);
		hitTarget.Unlink();
		targetEntry.Unlink();
		base.Remove();
	}

	~Hazard()
	{
	}

	public override bool Update()
	{
		if (hitThisFrame)
		{
			hitCount--;
			hitThisFrame = false;
			if (hitCount <= 0)
			{
				Debris.FireBurst(ref position, 0.7f, 3);
				ExpItem.SpawnRings(ref position, ItemCount);
				SessionLocator.Current().AddScore(ScoreValue);
				target.Health -= Durability;
				SoundManager.Request(SoundManager.SoundEffect.CE_BREAK);
				return false;
			}
		}
		// If the shared target dies first, the hazard still gives its score and items, but
		// without the break sound.
		if (target.Health <= 0)
		{
			Debris.FireBurst(ref position, 0.7f, 3);
			ExpItem.SpawnRings(ref position, ItemCount);
			SessionLocator.Current().AddScore(ScoreValue);
			target.Health -= Durability;
			return false;
		}
		if (phase == 0 && target.Armed)
		{
			trail.Begin(3, 0);
			hitTarget.IsHittable = true;
			phase++;
		}
		angle += angularSpeed;
		VecMath.Set(out position, -VecMath.Sin(angle) * orbitRadius, VecMath.Cos(angle) * orbitRadius, 0f);
		position = ECvec.Add(position, target.Position);
		RotationTransform rotation = default(RotationTransform);
		ECvec muzzle;
		// The muzzle sits 32 units out along local +Y, rotated by angle and offset to the hazard's
		// position.
		VecMath.Set(out muzzle, 0f, 32f, 0f);
		Matrix.CreateRotationZ(angle, out rotation.matrix);
		rotation.TransformPoint(ref muzzle);
		muzzle = ECvec.Add(muzzle, position);
		trail.UpdatePattern(ref muzzle, angle);
		return true;
	}

	public override void Draw()
	{
		CellSprites.DrawCellAt(spriteId, position, angle, 2f, Color.White);
	}

	public void BeginHitTest()
	{
		hitThisFrame = false;
	}

	public void EndHitTest()
	{
	}

	public bool TryHit(DamagerBody shot)
	{
		ECvec offset = ECvec.Subtract(shot.Position, position);
		float distanceSquared = VecMath.SqrLength(ref offset);
		// Reach widens by the shot's speed: a speed of 8 gives a 40-unit radius.
		if (distanceSquared < VecMath.Square(HitRadius + shot.Speed))
		{
			hitThisFrame = true;
			return true;
		}
		return false;
	}

	public ECvec GetPosition()
	{
		return position;
	}

	public float GetRadius()
	{
		// The radius reported here (16) is half the 32 that TryHit uses.
		return 16f;
	}
}
