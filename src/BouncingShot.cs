/// <summary>
/// Projectile that falls under gravity, bounces off the side edges at x 0 and 640, and spins as it
/// flies. When it passes GameConfig.GroundLevel it spawns an Explosion of its own scale and returns
/// false from Update, which ends the actor.
/// </summary>
class BouncingShot : Actor {
    protected ECvec position;
    protected ECvec velocity;
    protected float rotation;
    protected float spinSpeed;
    protected float scale;
    protected Ids.CellKind spriteCell;
    public BouncingShot(ref ECvec start, ref ECvec initialVelocity, float size) : base(8) {
        position = start;
        velocity = initialVelocity;
        rotation = VecMath.RandomSigned();
        spinSpeed = VecMath.RandomBetween(MathConstants.PiOver8, MathConstants.QuarterPi) * VecMath.Sign(VecMath.RandomSigned());
        scale = size;
        spriteCell = (Ids.CellKind)61;
    }
    ~BouncingShot()
    {
    }
    public override bool Update()
    {
        // The explosion is placed on the ground line itself, not at the point below it that the
        // shot has reached.
        if (position.Y > GameConfig.GroundLevel) {
            ECvec impact = position;
            impact.Y = GameConfig.GroundLevel;
            new Explosion(impact, scale);
            return false;
        }
        // The shot is clamped back to the edge before its X velocity flips, so it cannot stay past
        // the wall and flip again on the next frame.
        if (position.X < 0f) {
            position.X = 0f;
            velocity.X = -velocity.X;
        } else {
            if (position.X > 640f) {
                position.X = 640f;
                velocity.X = -velocity.X;
            }
        }
        velocity.Y += 0.2f;
        // Drag takes 1/64 of the velocity away each frame, after gravity is added. For example, a
        // horizontal speed of 6.4 becomes 6.3.
        velocity = ECvec.Subtract(velocity, ECvec.Scale(velocity, 0.015625f));
        position = ECvec.Add(position, velocity);
        rotation += spinSpeed;
        return true;
    }
    public override void Draw()
    {
        CellSprites.DrawCellAt(spriteCell, position, rotation, scale, Microsoft.Xna.Framework.Color.White);
    }
}
