/// <summary>
/// Enemy that drops in from above the screen, then alternates between firing a pattern and moving
/// to a new random point. It counts itself in the session's EnemyCount while alive.
/// </summary>
class Gunner : Actor, IENDamaged, IWGHanged {
    private const int ScoreValue = 200;
    private const int ItemCount = 3;
    private const int MaxHitPoints = 4;
    private const float HitRadius = 32f;
    private DamagedBody hitTarget;
    private TargetList targetLink;
    protected ECvec position;
    protected ECvec target;
    protected int phase;
    protected int phaseTimer;
    protected Ids.CellKind bodyCell;
    protected Ids.CellKind animCell;
    protected int animTimer;
    protected BulletPatternRunner patternEmitter;
    protected int hitPoints;
    protected bool wasHit;
    /// <summary>
    /// The constructor adds one to EnemyCount and Remove takes it away, so the count stays balanced
    /// only if Remove runs.
    /// </summary>
    public Gunner(float x) : base(5) {
        hitTarget = new DamagedBody(this, 1u);
        targetLink = new TargetList(this);
        patternEmitter = new BulletPatternRunner();
        SessionLocator.Current().EnemyCount++;
        // Starts 64 units above the top edge. Its target lies straight below, at a height from
        // RandomBetween(200, 320), so it drops in.
        VecMath.Set(out position, x, -64f, 0f);
        target = position;
        target.Y = VecMath.RandomBetween(200f, 320f);
        phase = 0;
        phaseTimer = 0;
        bodyCell = (Ids.CellKind)100;
        animCell = (Ids.CellKind)102;
        animTimer = 0;
        patternEmitter.Stop();
        hitPoints = MaxHitPoints;
        wasHit = false;
        hitTarget.IsHittable = true;
    }
    public override void Remove()
    {
        hitTarget.Unlink();
        targetLink.Unlink();
        SessionLocator.Current().EnemyCount--;
        base.Remove();
    }
    ~Gunner()
    {
    }
    public override bool Update()
    {
        // A hit flagged by TryHit is applied here at most once per update, however many bullets
        // touched it. The fourth such update destroys it, pays 200 score and drops three rings.
        if (wasHit) {
            hitPoints--;
            wasHit = false;
            if (hitPoints <= 0) {
                Debris.FireBurst(ref position, 1f, 8);
                ExpItem.SpawnRings(ref position, ItemCount);
                SessionLocator.Current().AddScore(ScoreValue);
                SoundManager.Request(SoundManager.SoundEffect.Bomb);
                return false;
            }
        }
        // Phase 0 waits 160 updates and then starts pattern 4. Phase 1 waits another 160 updates,
        // picks a new target with x of 320 plus RandomSignedScaled(192), and returns to phase 0.
        switch (phase) {
            case 0:
        if ((phaseTimer += 1) >= 160) {
            patternEmitter.Begin(4, 0);
            phaseTimer = 0;
            phase++;
        }
        break;
            case 1:
        if ((phaseTimer += 1) >= 160) {
            VecMath.Set(out target, 320f + VecMath.RandomSignedScaled(192f), VecMath.RandomBetween(128f, 320f), 0f);
            phaseTimer = 0;
            phase = 0;
        }
        break;
        }
        // Each update moves 1/64 of the remaining distance. Going from y -64 toward 256, the first
        // step is 5 units.
        ECvec offset = ECvec.Subtract(target, position);
        position = ECvec.Add(position, ECvec.Scale(offset, 0.015625f));
        patternEmitter.UpdatePattern(ref position, 0f);
        // Picks the body cell that faces the side the session's PlayerPosition is on.
        if (SessionLocator.Current().PlayerPosition.X < position.X) {
            bodyCell = (Ids.CellKind)100;
        } else {
            bodyCell = (Ids.CellKind)101;
        }
        // The leg cells cycle from 102 to 107, advancing every second update, and then wrap back
        // to 102.
        if ((animTimer += 1) >= 2) {
            animCell = (Ids.CellKind)((int)animCell + 1);
            animTimer = 0;
            if ((int)animCell > 107) {
                animCell = (Ids.CellKind)102;
            }
        }
        return true;
    }
    public override void Draw()
    {
        // The legs are drawn 36 units below the body and before it.
        ECvec legPosition = position;
        legPosition.Y += 36f;
        CellSprites.DrawCell(animCell, legPosition, 2f, Microsoft.Xna.Framework.Color.White);
        CellSprites.DrawCell(bodyCell, position, 2f, Microsoft.Xna.Framework.Color.White);
    }
    public void BeginHitTest()
    {
        wasHit = false;
    }
    public void EndHitTest()
    {
    }
    public bool TryHit(DamagerBody bullet)
    {
        ECvec delta = ECvec.Subtract(bullet.Position, position);
        float distanceSquared = VecMath.SqrLength(ref delta);
        // A bullet counts as a hit when it is within 32 units plus its Speed; squared values are
        // compared. At speed 8 the limit is 40 units, which is a squared distance of 1600.
        if (distanceSquared < VecMath.Square(HitRadius + bullet.Speed)) {
            wasHit = true;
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
        return 16f;
    }
}
