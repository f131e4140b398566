/*
 * Experience pickups spawned in rings by SpawnRings. Each item first drifts along its spawn
 * velocity for 8 updates, then scrolls with the stage until the session allows collecting, and
 * then flies straight at the player at 12 units per update. From the moment it is armed, an item
 * within 48 units of the player adds experience. Update returns false once the item is collected,
 * or once it scrolls above −8.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
/// <summary>
/// Collectible that flies out, scrolls with the stage, then homes to the player once collecting is
/// enabled.
/// </summary>
internal class ExpItem : Actor
{
    public ExpItem(ref ECvec position, ECvec velocity) : base(3)
    {
        this.position = position;
        this.velocity = velocity;
        this.phase = 0;
        this.counter = 0;
        this.armed = false;
        // A random frame offset from cell 82; only the scale animates afterwards, never the frame.
        this.frame = (Ids.CellKind)(82 + VecMath.RandomInt(0, 8));
        this.pulseAngle = 0f;
        this.scale = 1f;
    }

    ~ExpItem()
    {
    }

    public override bool Update()
    {
        switch (this.phase)
        {
            case 0:
                this.position = ECvec.Add(this.position, this.velocity);
                // Arming waits 8 updates, so an item cannot be collected the instant it spawns,
                // even if it appears on top of the player.
                if (++this.counter >= 8)
                {
                    this.armed = true;
                    this.phase++;
                }
                break;
            case 1:
                // Moves with the stage, with position.Y falling by the scroll speed each update.
                this.position.Y -= SessionLocator.Current().GetScrollSpeed();
                if (this.position.Y < -8f)
                {
                    return false;
                }
                if (SessionLocator.Current().CanCollect)
                {
                    // Once CanCollect is set, the item homes in and stays in phase 2, and the
                    // off-screen check no longer applies.
                    this.phase++;
                }
                break;
            case 2:
                {
                    ECvec toTarget = ECvec.Subtract(SessionLocator.Current().PlayerPosition, this.position);
                    VecMath.Normalize(ref toTarget);
                    this.position = ECvec.Add(this.position, ECvec.Scale(toTarget, 12f));
                    break;
                }
        }
        if (this.armed && !SessionLocator.Current().IsGameOver)
        {
            ECvec toTarget = ECvec.Subtract(SessionLocator.Current().PlayerPosition, this.position);
            // Collected within 48 units of the player unless the game is over.
            if (VecMath.SqrLength(ref toTarget) < VecMath.Square(48f))
            {
                SessionLocator.Current().AddExp();
                return false;
            }
        }
        // Scale pulses between 1.75 and 2.25 over a 24-update period, since the angle grows by
        // π/12 each update.
        this.scale = 2f + VecMath.Sin(this.pulseAngle) * 0.25f;
        this.pulseAngle += MathConstants.PiOver12;
        return true;
    }

    public override void Draw()
    {
        CellSprites.DrawCell(this.frame, this.position, this.scale, Color.White);
    }

    /// <summary>
    /// Spawns depth/24 groups (at least 1) of `count` items, laid out on rings holding 8, 16,
    /// 24 and so on.
    /// </summary>
    public static void SpawnRings(ref ECvec origin, int count)
    {
        int remaining = SessionLocator.Current().GetDepth() / 24;
        if (remaining < 1)
        {
            remaining = 1;
        }
        // E.g. depth 50 and a count of 3 give 6 items: a single ring of 6, because the first ring
        // holds up to 8.
        remaining *= count;
        // Ring n sits at radius 16n and its items move outward at n units per update; for example,
        // 30 items fill ring 1 with 8, ring 2 with 16 and ring 3 with the last 6.
        float ring = 1f;
        int perRing = 8;
        while (remaining > 0)
        {
            int countInRing = (remaining <= perRing) ? remaining : perRing;
            float angle = VecMath.RandomSignedScaled(MathConstants.Pi);
            float step = MathConstants.TwoPi / countInRing;
            ECvec direction;
            ECvec velocity;
            for (int k = 0; k < countInRing; k++)
            {
                VecMath.Set(out direction, -VecMath.Sin(angle), VecMath.Cos(angle), 0f);
                ECvec spawn = ECvec.Add(origin, ECvec.Scale(direction, 16f * ring));
                VecMath.ScaleTo(ring, direction, out velocity);
                new ExpItem(ref spawn, velocity);
                angle += step;
            }
            ring += 1f;
            remaining -= perRing;
            perRing += 8;
        }
    }

    protected ECvec position;

    protected ECvec velocity;

    protected int phase;

    protected int counter;

    protected bool armed;

    protected Ids.CellKind frame;

    protected float pulseAngle;

    protected float scale;
}
