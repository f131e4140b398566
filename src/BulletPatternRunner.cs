/// <summary>
/// Runs one enemy's firing pattern as a small per-tick state machine. Begin picks a pattern kind
/// and a start delay, and each UpdatePattern call dispatches on that kind to a routine that uses
/// stage, delay and firedCount to decide when to spawn Bullet and HitEffect actors at the given
/// position. Four routines alternate between a firing stage 0 and a waiting stage 1 that counts
/// delay down and hands back to stage 0, so they repeat until Stop or Begin changes the pattern;
/// the burst routine fires once and then calls Stop. The number of bullets grows with burstSize,
/// which is taken from the session depth at construction.
/// </summary>
class BulletPatternRunner
{
    /// <summary>
    /// Holds a PatternKind value as a plain int; Idle, Finished and any value without a case make
    /// UpdatePattern do nothing.
    /// </summary>
    protected int pattern;
    /// <summary>
    /// In each routine that reads it, 0 is the firing step and 1 is the cooldown; Begin puts it
    /// back to 0.
    /// </summary>
    protected int stage;
    /// <summary>
    /// Counts down in ticks. Begin's startDelay only matters to the aimed, burst and spiral
    /// routines, because ring and spread fire on their first stage-0 update.
    /// </summary>
    protected int delay;
    /// <summary>
    /// Counts shots from the aimed routine; only Begin sets it back to 0.
    /// </summary>
    protected int firedCount;
    protected int burstSize;

    public BulletPatternRunner()
    {
        pattern = 0;
        stage = 0;
        delay = 0;
        firedCount = 0;
        // burstSize is fixed when the runner is built, from the current depth. For example,
        // depth 64 gives 1 + 2 = 3. A Session instance must already exist at that point.
        burstSize = 1 + SessionLocator.Current().GetDepth() / 32;
    }

    ~BulletPatternRunner()
    {
    }
    public enum PatternKind
    {
        Idle = 0,
        Ring = 1,
        Aimed = 2,
        Spread = 3,
        Burst = 4,
        Spiral = 5,
        Finished = 6
    }
    /// <summary>
    /// position is passed by ref to some routines only so it can be handed on to Bullet's ref
    /// parameter; none of the routines here assign to it.
    /// </summary>
    public void UpdatePattern(ref ECvec position, float angle)
    {
        switch ((PatternKind)pattern)
        {
            case PatternKind.Ring:
                UpdateRing(ref position, angle);
                break;
            case PatternKind.Aimed:
                UpdateAimed(position);
                break;
            case PatternKind.Spread:
                UpdateSpread(position, angle);
                break;
            case PatternKind.Burst:
                UpdateBurst(ref position);
                break;
            case PatternKind.Spiral:
                UpdateSpiral(ref position);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// kind is stored without a check, so a value with no case in UpdatePattern just idles.
    /// </summary>
    public void Begin(int kind, int startDelay)
    {
        pattern = kind;
        stage = 0;
        delay = startDelay;
        firedCount = 0;
    }

    /// <summary>
    /// Clears only the kind; stage and delay keep their values until the next Begin.
    /// </summary>
    public void Stop()
    {
        pattern = 0;
    }

    private void UpdateRing(ref ECvec position, float angle)
    {
        int count, index;
        switch (stage)
        {
            case 0:
                count = burstSize;
                if (count > 8)
                {
                    count = 8;
                }
                for (index = 0; index < count; index++)
                {
                    // All bullets share one angle and differ only in speed, so they leave as a
                    // line along that heading. With burstSize 3 the speeds are 1.0, 1.25 and 1.5,
                    // and the cap of 8 makes the fastest 2.75.
                    new Bullet((int)Bullet.BulletKind.Ring, ref position, angle, 1.0f + index * 0.25f);
                }
                new HitEffect(position);
                // After 180 ticks of cooldown, stage 1 hands back to stage 0 and the line is fired
                // again.
                delay = 30 * 6;
                stage++;
                break;
            case 1:
                if (--delay <= 0)
                {
                    delay = 0;
                    stage = 0;
                }
                break;
            default:
                break;
        }
    }

    private void UpdateAimed(ECvec position)
    {
        ECvec toTarget;
        float aimAngle;
        switch (stage)
        {
            case 0:
                if (--delay <= 0)
                {
                    toTarget = ECvec.Subtract(SessionLocator.Current().PlayerPosition, position);
                    // X is negated to match Bullet's velocity of (-sin a, cos a). A player
                    // straight along +Y gives angle 0 and velocity (0, speed), and one along +X
                    // gives -pi/2 and velocity (speed, 0).
                    aimAngle = VecMath.Atan2Angle(-toTarget.X, toTarget.Y);
                    new Bullet((int)Bullet.BulletKind.Ring, ref position, aimAngle, 3.0f);
                    new HitEffect(position);
                    delay = 16;
                    firedCount++;
                    // Shots come 16 ticks apart. Once burstSize shots have been counted, the wait
                    // becomes 160 ticks and stage 1 takes over.
                    if (firedCount >= burstSize)
                    {
                        delay = 30 * 5 + 10;
                        stage++;
                    }
                }
                break;
            case 1:
                if (--delay <= 0)
                {
                    delay = 0;
                    stage = 0;
                }
                break;
            default:
                break;
        }
    }

    private void UpdateSpread(ECvec position, float angle)
    {
        switch (stage)
        {
            case 0:
                // Fires one bullet along the given angle at once, then waits 120 ticks.
                new Bullet((int)Bullet.BulletKind.Ring, ref position, angle, 3.0f);
                new HitEffect(position);
                delay = 120;
                stage++;
                break;
            case 1:
                if (--delay <= 0)
                {
                    delay = 0;
                    stage = 0;
                }
                break;
            default:
                break;
        }
    }

    private void UpdateBurst(ref ECvec position)
    {
        int count;
        float angle, step;
        int index;
        if (stage != 0)
        {
            return;
        }
        if (--delay <= 0)
        {
            // This is two bullets per burstSize plus three, capped at 48, which is reached from
            // burstSize 23. With burstSize 3 there are 9 bullets, spaced 2*pi/9 apart from a
            // random start angle.
            count = burstSize * 2 + 3;
            count = count > 48 ? 48 : count;
            angle = VecMath.RandomSignedScaled(MathConstants.Pi);
            step = MathConstants.TwoPi / count;
            for (index = 0; index < count; index++)
            {
                new Bullet((int)Bullet.BulletKind.Aimed, ref position, angle, 1.5f);
                angle += step;
            }
            new HitEffect(position);
            // Stop sets the pattern to Idle, so the ring is fired once per Begin.
            Stop();
        }
    }

    private void UpdateSpiral(ref ECvec position)
    {
        ECvec offset, spawn;
        float aimAngle, ringAngle, ringStep, distance;
        int remaining, ringCount, ringCapacity, index;
        switch (stage)
        {
            case 0:
                if (--delay <= 0)
                {
                    offset = ECvec.Subtract(SessionLocator.Current().PlayerPosition, position);
                    aimAngle = VecMath.Atan2Angle(-offset.X, offset.Y);
                    // The rings hold 4, 10, 16 and so on, each 24 units further out. With
                    // burstSize 3 there are 16 bullets: remaining goes 16, 12, 2 and then below
                    // zero, giving 4 at radius 24, 10 at 48 and the last 2 at 72.
                    remaining = burstSize * 4 + 4;
                    distance = 1f;
                    ringCapacity = 4;
                    while (remaining > 0)
                    {
                        ringCount = remaining > ringCapacity ? ringCapacity : remaining;
                        ringAngle = VecMath.RandomSignedScaled(MathConstants.Pi);
                        ringStep = MathConstants.TwoPi / ringCount;
                        for (index = 0; index < ringCount; index++)
                        {
                            VecMath.Set(out offset, -VecMath.Sin(ringAngle), VecMath.Cos(ringAngle), 0f);
                            // offset now holds the unit direction round the ring, after its
                            // earlier use for aiming; spawn is position plus offset times 24 times
                            // distance.
                            spawn = ECvec.Add(position, ECvec.Scale(ECvec.Scale(offset, 24f), distance));
                            // Every bullet uses aimAngle, which was taken from the runner's own
                            // position, so the rings travel in parallel rather than closing in on
                            // one point.
                            new Bullet((int)Bullet.BulletKind.Aimed, ref spawn, aimAngle, 1.5f);
                            new HitEffect(spawn);
                            ringAngle += ringStep;
                        }
                        distance++;
                        remaining -= ringCapacity;
                        ringCapacity += 6;
                    }
                    delay = 240;
                    stage++;
                }
                break;
            case 1:
                if (--delay <= 0)
                {
                    delay = 0;
                    stage = 0;
                }
                break;
            default:
                break;
        }
    }
}
