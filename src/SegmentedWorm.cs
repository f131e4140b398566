/*
 * A reaching worm: a head that moves by velocity and heading, pulling a chain of six Segment links
 * joined through shared Joint positions, from its neck joint out to an external link joint. Each
 * Update runs the current phase (seek, strike or return), moves the head and refreshes the neck
 * joint. Creature is the ref-counted state the worm shares with its owner. Every holder of a
 * Creature or Joint AddRefs it and releases it on removal.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

internal class SegmentedWorm : Actor
{
	private const int SegmentCount = 6;

	private const float StartStiffness = 4f;

	/// <summary>
	/// Seek turns back once the head is farther than this from head.TargetPosition; the value is
	/// also written to head.Radius.
	/// </summary>
	private const float LeashRadius = 120f;

	protected Creature head;

	protected Joint anchor;

	/// <summary>
	/// Anchor of segments[0], next to the neck; frontAnchor is the anchor of segments[5], next to
	/// the link.
	/// </summary>
	protected Joint tailAnchor;

	protected Joint frontAnchor;

	protected ECvec position;

	protected ECvec velocity;

	protected float heading;

	protected float turnRate;

	protected int phaseIndex;

	protected int lastPhaseIndex;

	protected int phaseTime;

	protected bool alive;

	protected Ids.CellKind spriteId;

	protected int animTick;

	/// <summary>
	/// Id returned by TargetList.FindNearest; 0 means none found.
	/// </summary>
	protected uint preyId;

	/// <summary>
	/// Passed to Relax as the rest length between joints; ReturnHome lowers it by 1 per tick while
	/// above 0.5, so 4 becomes 3, 2, 1, 0.
	/// </summary>
	protected float segmentStiffness;

	protected Segment[] segments;

	public SegmentedWorm(Creature owner, ECvec start, float startHeading, Joint link) : base(10)
	{
		head = owner;
		RefCounted.AddRef(head);
		head.Mode = Creature.HeadMode.Hunting;
		anchor = new Joint();
		tailAnchor = null;
		frontAnchor = null;
		position = start;
		velocity = VecMath.GetZero();
		heading = startHeading;
		turnRate = 0f;
		// Heading 0 gives a velocity of (0, 24): 24 units per tick along the heading.
		VecMath.Set(out velocity, -VecMath.Sin(heading), VecMath.Cos(heading), 0f);
		VecMath.ScaleInPlace(24f, ref velocity);
		ECvec neck;
		GetNeckPosition(out neck);
		anchor.Position = neck;
		head.Position = position;
		head.Radius = LeashRadius;
		phaseIndex = (int)WormPhase.Seeking;
		lastPhaseIndex = -1;
		phaseTime = 0;
		alive = true;
		spriteId = Ids.CellKind.CE_WORM_HEAD;
		animTick = 0;
		preyId = 0u;
		segmentStiffness = StartStiffness;
		segments = new Segment[SegmentCount];
		for (int i = 0; i < SegmentCount; i++)
		{
			segments[i] = null;
		}
		BuildSegments(link);
	}

	public override void Remove()
	{
		// Releases each segment's references, then the three joints and the head it AddRef'd; head
		// returns to Idle.
		for (int i = 0; i < SegmentCount; i++)
		{
			if (segments[i] != null)
			{
				segments[i].Release();
				segments[i] = null;
			}
		}
		segments = null;
		head.Mode = Creature.HeadMode.Idle;
		RefCounted.Release(frontAnchor);
		RefCounted.Release(tailAnchor);
		RefCounted.Release(anchor);
		RefCounted.Release(head);
		base.Remove();
	}

	public Joint FrontAnchor()
	{
		return frontAnchor;
	}

	public override bool Update()
	{
		if (phaseIndex != lastPhaseIndex)
		{
			lastPhaseIndex = phaseIndex;
			phaseTime = 0;
		}
		switch ((WormPhase)phaseIndex)
		{
		case WormPhase.Seeking:
			Seek();
			break;
		case WormPhase.Attacking:
			Strike();
			break;
		case WormPhase.Returning:
			ReturnHome();
			break;
		}
		// turnRate decays by 1/32 per tick (0.32 becomes 0.31) and is added to heading.
		position = ECvec.Add(position, velocity);
		turnRate -= turnRate * 0.03125f;
		heading += turnRate;
		ECvec neck;
		GetNeckPosition(out neck);
		anchor.Position = neck;
		head.Position = position;
		return alive;
	}

	public override void Draw()
	{
		for (int i = 0; i < SegmentCount; i++)
		{
			segments[i].Draw();
		}
		CellSprites.DrawCellAt(spriteId, position, heading, 2f, Color.White);
	}

	private void Seek()
	{
		ECvec offset = ECvec.Subtract(head.TargetPosition, position);
		// Both checks can fire in one tick; a prey found afterwards overrides the leash return.
		if (VecMath.SqrLength(ref offset) > VecMath.Square(LeashRadius))
		{
			spriteId = Ids.CellKind.CE_WORM_TIRED;
			phaseIndex = (int)WormPhase.Returning;
			head.Mode = Creature.HeadMode.Stunned;
		}
		if (SessionLocator.Current().Life > 0)
		{
			// Prey search within 32 units runs only while the session has Life left.
			uint found = TargetList.FindNearest(position, 32f);
			if (found > 0u)
			{
				preyId = found;
				velocity = VecMath.GetZero();
				spriteId = Ids.CellKind.CE_WORM_BITE0;
				phaseIndex = (int)WormPhase.Attacking;
				head.Mode = Creature.HeadMode.Striking;
				SoundManager.Request(SoundManager.SoundEffect.CE_BITE);
			}
		}
		// Eight passes pull each segment toward both neighbors, then four pull only toward its
		// previous joint.
		for (int pass = 0; pass < 8; pass++)
		{
			for (int i = 0; i < SegmentCount; i++)
			{
				segments[i].Relax(segmentStiffness, 0.25f, true, true);
			}
		}
		for (int pass = 0; pass < 4; pass++)
		{
			for (int i = 0; i < SegmentCount; i++)
			{
				segments[i].Relax(segmentStiffness, 0.25f, true, false);
			}
		}
	}

	private void Strike()
	{
		spriteId = Ids.CellKind.CE_WORM_BITE0 + (animTick >> 2 & 1);
		animTick++;
		TargetList prey = TargetList.FindById(preyId);
		// Lost prey or a set targetReached sends the worm back; the flag is cleared so it fires
		// once.
		if (prey == null || head.targetReached)
		{
			spriteId = Ids.CellKind.CE_WORM_TIRED;
			phaseIndex = (int)WormPhase.Returning;
			head.Mode = Creature.HeadMode.Stunned;
			head.targetReached = false;
			return;
		}
		// Velocity was zeroed on capture, so the head only follows the prey.
		position = prey.GetOwnerPosition();
		for (int pass = 0; pass < 8; pass++)
		{
			for (int i = 0; i < SegmentCount; i++)
			{
				segments[i].Relax(segmentStiffness, 0.125f, true, true);
			}
		}
		ECvec pull = ECvec.Subtract(tailAnchor.Position, anchor.Position);
		float lengthSquared = VecMath.SqrLength(ref pull);
		// Skips steering while segment 0 is within 1/256 of the neck, where the direction cannot
		// be normalized.
		if (lengthSquared > VecMath.Square(0.00390625f))
		{
			VecMath.Normalize(ref pull);
			ECvec forward;
			ECvec cross;
			VecMath.Set(out forward, VecMath.Sin(heading), -VecMath.Cos(heading), 0f);
			VecMath.Cross(forward, pull, out cross);
			turnRate += cross.Z * 0.125f;
		}
	}

	private void ReturnHome()
	{
		if (segmentStiffness > 0.5f)
		{
			segmentStiffness--;
		}
		for (int pass = 0; pass < 12; pass++)
		{
			for (int i = 0; i < SegmentCount; i++)
			{
				// Twelve passes pull each segment only toward its next joint, drawing the chain
				// toward the link.
				segments[i].Relax(segmentStiffness, 0.25f, false, true);
			}
		}
		ECvec pull = ECvec.Subtract(tailAnchor.Position, anchor.Position);
		float length = VecMath.Length(ref pull);
		if (length > segmentStiffness)
		{
			VecMath.Normalize(ref pull);
			// The head is dragged toward segment 0 by the excess: length 10 with rest 2 moves it 8
			// units.
			position = ECvec.Add(position, ECvec.Scale(pull, length - segmentStiffness));
			ECvec forward;
			ECvec cross;
			VecMath.Set(out forward, VecMath.Sin(heading), -VecMath.Cos(heading), 0f);
			VecMath.Cross(forward, pull, out cross);
			turnRate += cross.Z * 0.125f;
		}
		// Ends only once the rest length is below 3 (second reeling tick onward) and the head is
		// within 48 of TargetPosition.
		if (segmentStiffness < 3f)
		{
			pull = ECvec.Subtract(head.TargetPosition, position);
			if (VecMath.SqrLength(ref pull) < VecMath.Square(48f))
			{
				alive = false;
			}
		}
	}

	private void GetNeckPosition(out ECvec result)
	{
		// The neck sits 12 units behind the head, opposite the heading.
		VecMath.Set(out result, -VecMath.Sin(heading), VecMath.Cos(heading), 0f);
		result = ECvec.Add(position, ECvec.Scale(result, -12f));
	}

	/// <summary>
	/// All segments start at the neck; the links run neck, segments 0-5, link, and each segment
	/// AddRefs the neighbor joints it holds.
	/// </summary>
	private void BuildSegments(Joint link)
	{
		ECvec start;
		GetNeckPosition(out start);
		for (int i = 0; i < SegmentCount; i++)
		{
			segments[i] = new Segment(head, start);
		}
		tailAnchor = segments[0].Anchor();
		RefCounted.AddRef(tailAnchor);
		segments[0].SetPrevious(anchor);
		segments[0].SetNext(segments[1].Anchor());
		for (int i = 1; i < SegmentCount - 1; i++)
		{
			segments[i].SetPrevious(segments[i - 1].Anchor());
			segments[i].SetNext(segments[i + 1].Anchor());
		}
		segments[SegmentCount - 1].SetPrevious(segments[SegmentCount - 2].Anchor());
		segments[SegmentCount - 1].SetNext(link);
		frontAnchor = segments[SegmentCount - 1].Anchor();
		RefCounted.AddRef(frontAnchor);
	}

	private enum WormPhase
	{
		Seeking = 0,
		Attacking = 1,
		Returning = 2,
		Recovering = 3
	}
}

/// <summary>
/// Ref-counted state shared by the worm and its owner: target position, head position, radius and
/// mode; the worm's Strike reads and clears targetReached.
/// </summary>
internal class Creature : RefCounted
{
	protected ECvec targetPosition;

	protected bool hasTarget;

	protected ECvec currentPosition;

	protected float radius;

	protected HeadMode mode;

	public Creature()
	{
		targetPosition = VecMath.GetZero();
		hasTarget = false;
		currentPosition = VecMath.GetZero();
		radius = 0f;
		mode = HeadMode.Idle;
	}

	public ECvec TargetPosition
	{
		get
		{
			return targetPosition;
		}
		set
		{
			targetPosition = value;
		}
	}

	public bool targetReached
	{
		get
		{
			return hasTarget;
		}
		set
		{
			hasTarget = value;
		}
	}

	public ECvec Position
	{
		get
		{
			return currentPosition;
		}
		set
		{
			currentPosition = value;
		}
	}

	public float Radius
	{
		get
		{
			return radius;
		}
		set
		{
			radius = value;
		}
	}

	public HeadMode Mode
	{
		get
		{
			return mode;
		}
		set
		{
			mode = value;
		}
	}

	/// <summary>
	/// Ready, Attached and Retracting share values with Idle, Striking and Stunned, so they compare
	/// equal.
	/// </summary>
	public enum HeadMode
	{
		Idle = 0,
		Hunting = 1,
		Striking = 2,
		Stunned = 3,
		Dead = 4,
		// Names PlayerShip reads.
		Ready = Idle,
		Attached = Striking,
		Retracting = Stunned,
	}
}

/// <summary>
/// Ref-counted point shared by reference, so when a segment moves its anchor, the neighbors linked
/// to it see the change.
/// </summary>
internal class Joint : RefCounted
{
	private ECvec position;

	public Joint()
	{
		position = VecMath.GetZero();
	}

	public ECvec Position
	{
		get
		{
			return position;
		}
		set
		{
			position = value;
		}
	}
}

/// <summary>
/// One chain link with its own anchor joint and references to neighbor joints, hittable through its
/// DamagedBody.
/// </summary>
internal class Segment : IENDamaged
{
	private const float HitRadius = 28f;

	private DamagedBody hitTarget;

	protected Creature head;

	protected Joint previous;

	protected Joint anchor;

	protected Joint next;

	protected ECvec velocity;

	public Segment(Creature owner, ECvec start)
	{
		hitTarget = new DamagedBody(this, 0u);
		head = owner;
		RefCounted.AddRef(head);
		previous = null;
		next = null;
		anchor = new Joint();
		anchor.Position = start;
		velocity = VecMath.GetZero();
		hitTarget.IsHittable = true;
	}

	/// <summary>
	/// Unlinks the hit body and releases every reference it took, skipping neighbors never set.
	/// </summary>
	public void Release()
	{
		hitTarget.Unlink();
		if (next != null)
		{
			RefCounted.Release(next);
		}
		if (previous != null)
		{
			RefCounted.Release(previous);
		}
		RefCounted.Release(anchor);
		RefCounted.Release(head);
	}

	~Segment()
	{
	}

	public void Relax(float restLength, float rate, bool pullPrevious, bool pullNext)
	{
		ECvec delta;
		float length;
		if (previous != null && pullPrevious)
		{
			delta = ECvec.Subtract(previous.Position, anchor.Position);
			length = VecMath.Length(ref delta);
			// Moves the anchor by rate times the excess toward the neighbor: length 10, rest 4 and
			// rate 0.25 move it 1.5.
			if (length > restLength)
			{
				VecMath.Normalize(ref delta);
				anchor.Position = ECvec.Add(anchor.Position, ECvec.Scale(delta, (length - restLength) * rate));
				VecMath.AddScaled(ref velocity, -2f * VecMath.DotRef(ref velocity, ref delta) * rate, ref delta, ref velocity);
			}
		}
		if (next != null && pullNext)
		{
			delta = ECvec.Subtract(next.Position, anchor.Position);
			length = VecMath.Length(ref delta);
			if (length > restLength)
			{
				VecMath.Normalize(ref delta);
				anchor.Position = ECvec.Add(anchor.Position, ECvec.Scale(delta, (length - restLength) * rate));
				VecMath.AddScaled(ref velocity, -2f * VecMath.DotRef(ref velocity, ref delta) * rate, ref delta, ref velocity);
			}
		}
		// Each call adds GetUp() times rate/32, damps velocity by rate/256, then moves the anchor
		// by velocity times rate.
		velocity = ECvec.Add(velocity, ECvec.Scale(VecMath.GetUp(), 0.03125f * rate));
		velocity = ECvec.Subtract(velocity, ECvec.Scale(velocity, 0.00390625f * rate));
		anchor.Position = ECvec.Add(anchor.Position, ECvec.Scale(velocity, rate));
	}

	public void Draw()
	{
		CellSprites.DrawCellAt(Ids.CellKind.CE_WORM_BODY, anchor.Position, 0f, 2f, Color.White);
	}

	public Joint Anchor()
	{
		return anchor;
	}

	public void SetPrevious(Joint joint)
	{
		previous = joint;
		RefCounted.AddRef(previous);
	}

	public void SetNext(Joint joint)
	{
		next = joint;
		RefCounted.AddRef(next);
	}

	public void BeginHitTest()
	{
	}

	public void EndHitTest()
	{
	}

	public bool TryHit(DamagerBody shot)
	{
		ECvec offset = ECvec.Subtract(shot.Position, anchor.Position);
		float distanceSquared = VecMath.SqrLength(ref offset);
		// Hit reach is 28 plus the shot's speed.
		return distanceSquared < VecMath.Square(HitRadius + shot.Speed);
	}
}
