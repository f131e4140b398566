/*
 * An enemy ship that scrolls with the stage, slowly turns to face the player and runs a bullet
 * pattern from a point ahead of its nose. Bullets report hits through TryHit, and Update spends
 * one of eight hits on each update that saw a hit. The last hit bursts the ship into debris and
 * experience items, adds score and plays a sound. After that it drifts on as a blinking, unrotated
 * wreck until it scrolls off the top.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

internal class Ship : Actor, IENDamaged, IWGHanged
{
    public Ship(ref ECvec start) : base(5)
    {
        this.hitTarget = new DamagedBody(this, 1U);
        // Registers the ship in TargetList, so FindNearest and FindById can reach it until Remove
        // unlinks it.
        this.targetLink = new TargetList(this);
        this.position = start;
        // At angle π the forward vector (−sin, cos) is (0, −1), the same direction the stage
        // scroll moves the ship.
        this.angle = MathConstants.Pi;
        this.phase = 0;
        this.frame = (Ids.CellKind)99;
        this.blinkTimer = 0;
        this.trail = new BulletPatternRunner();
        this.trail.Begin(1, 96);
        this.hitsLeft = MaxHits;
        this.wasHit = false;
        this.hitTarget.IsHittable = true;
    }

    public override void Remove()
    {
        // Both registrations are unlinked before the base removal, so neither list keeps a link to
        // a removed ship.
        this.hitTarget.Unlink();
        this.hitTarget = null;
        this.targetLink.Unlink();
        this.targetLink = null;
        base.Remove();
    }

    ~Ship()
    {
    }

    public override bool Update()
    {
        switch (this.phase)
        {
            case 0:
                {
                    ECvec toTarget = ECvec.Subtract(SessionLocator.Current().PlayerPosition, this.position);
                    // Turning stops within 4 units of the player.
                    if (VecMath.SqrLength(ref toTarget) > VecMath.Square(4f))
                    {
                        VecMath.Normalize(ref toTarget);
                        ECvec forward;
                        VecMath.Set(out forward, -VecMath.Sin(this.angle), VecMath.Cos(this.angle), 0f);
                        ECvec cross;
                        VecMath.Cross(forward, toTarget, out cross);
                        // cross.Z is the sine of the signed angle from forward to the player. The
                        // turn rate therefore peaks at 1/32 radian per update when the player is
                        // side-on, and is zero when the player is straight ahead or straight
                        // behind.
                        this.angle += cross.Z * 0.03125f;
                    }
                    if (this.wasHit)
                    {
                        // Only one hit is counted per update, however many bullets connected, so
                        // destruction takes 8 updates with hits.
                        this.hitsLeft--;
                        this.wasHit = false;
                        if (this.hitsLeft <= 0)
                        {
                            Debris.FireBurst(ref this.position, 0.7f, 8);
                            ExpItem.SpawnRings(ref this.position, ItemCount);
                            SessionLocator.Current().AddScore(ScoreValue);
                            SoundManager.Request(SoundManager.SoundEffect.Bomb);
                            this.frame = (Ids.CellKind)62;
                            this.hitTarget.IsHittable = false;
                            this.trail.Stop();
                            this.phase++;
                        }
                    }
                    break;
                }
            case 1:
                // Alternates between cells 62 and 63 every 8 updates.
                this.frame = (Ids.CellKind)(62 + ((this.blinkTimer >> 3) & 1));
                this.blinkTimer++;
                break;
        }
        this.position.Y -= SessionLocator.Current().GetScrollSpeed();
        // Update returns false once the ship is 48 units above the top, in either phase.
        if (this.position.Y < -48f)
        {
            return false;
        }
        RotationTransform rotation;
        ECvec muzzle;
        // The muzzle sits 32 units along the ship's forward direction: rotating (0, 32) by the
        // angle gives 32 × (−sin, cos).
        VecMath.Set(out muzzle, 0f, 32f, 0f);
        Matrix.CreateRotationZ(this.angle, out rotation.matrix);
        rotation.TransformPoint(ref muzzle);
        muzzle = ECvec.Add(muzzle, this.position);
        this.trail.UpdatePattern(ref muzzle, this.angle);
        return true;
    }

    public override void Draw()
    {
        if (this.phase == 0)
        {
            CellSprites.DrawCellAt(this.frame, this.position, this.angle, 2f, Color.White);
            return;
        }
        CellSprites.DrawCell(this.frame, this.position, 2f, Color.White);
    }

    public void BeginHitTest()
    {
        this.wasHit = false;
    }

    public void EndHitTest()
    {
    }

    public bool TryHit(DamagerBody bullet)
    {
        ECvec offset = ECvec.Subtract(bullet.Position, this.position);
        float distance = VecMath.SqrLength(ref offset);
        // A hit needs a distance below 40 plus the bullet's speed, so a bullet with speed 8 counts
        // within 48 units.
        float min = VecMath.Square(HitRadius + bullet.Speed);
        if (distance < min)
        {
            this.wasHit = true;
            return true;
        }
        return false;
    }

    public ECvec GetPosition()
    {
        return this.position;
    }

    public float GetRadius()
    {
        // Target searches use this 16-unit radius, not the 40-unit HitRadius that bullets use.
        return 16f;
    }

    private const int ScoreValue = 200;

    private const int ItemCount = 3;

    private const int MaxHits = 8;

    private const float HitRadius = 40f;

    private DamagedBody hitTarget;

    private TargetList targetLink;

    protected ECvec position;

    protected float angle;

    protected int phase;

    protected Ids.CellKind frame;

    protected int blinkTimer;

    protected BulletPatternRunner trail;

    protected int hitsLeft;

    protected bool wasHit;
}
