/*
 * Short-lived explosion pieces. FireBurst scatters a ring of Debris and a spread of BouncingShot
 * objects around a point. Each Debris waits out an optional delay, then steps through cells 53 to
 * 60 while drifting at a fixed velocity.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
internal class Debris : Actor
{
    public Debris(ref ECvec position, ECvec velocity, float angle, float speed, int timer) : base(6)
    {
        this.position = position;
        this.velocity = velocity;
        this.angle = angle;
        this.speed = speed;
        this.phase = 0;
        this.frame = (Ids.CellKind)53;
        // A negative timer delays the debris appearance; it stays invisible until the timer
        // counts up to 0.
        this.timer = timer;
    }

    ~Debris()
    {
    }

    public override bool Update()
    {
        if (this.phase == 0)
        {
            // The delay counts up from the constructor's negative timer, and the position still
            // advances while the piece is hidden.
            if (++this.timer >= 0)
            {
                this.timer = 0;
                this.phase++;
            }
        }
        else
        {
            // Each cell shows for three updates, so cells 53 to 60 take 24 updates before Update
            // returns false.
            if (++this.timer > 2)
            {
                this.frame += 1;
                this.timer = 0;
                if ((int)this.frame > 60)
                {
                    return false;
                }
            }
        }
        this.position = ECvec.Add(this.position, this.velocity);
        return true;
    }

    public override void Draw()
    {
        if (this.phase > 0)
        {
            // The speed field is used as the draw scale, doubled.
            CellSprites.DrawCellAt(this.frame, this.position, this.angle, this.speed * 2f, Color.White);
        }
    }

    public static void FireBurst(ref ECvec origin, float scale, int count)
    {
        // A central piece with no velocity and no delay sits at the origin.
        new Debris(ref origin, VecMath.GetZero(), VecMath.RandomSignedScaled(MathConstants.Pi), scale, 0);
        ECvec direction, spawn, velocity;
        float angle = VecMath.RandomSignedScaled(MathConstants.Pi);
        // Pieces are evenly spaced from a random start angle. Ship's call with count 8 and scale
        // 0.7 gives 45-degree steps on a ring of radius 64 × 0.7 = 44.8, with each piece moving
        // outward at 0.0875 per update.
        float step = MathConstants.TwoPi / count;
        for (int i = 0; i < count; i++)
        {
            VecMath.Set(out direction, -VecMath.Sin(angle), VecMath.Cos(angle), 0f);
            spawn = ECvec.Add(origin, ECvec.Scale(ECvec.Scale(direction, 64f), scale));
            VecMath.ScaleTo(0.125f * scale, direction, out velocity);
            // Each piece gets a random size between 0.75 and 1.25 times scale and a random delay
            // of up to 16 updates.
            new Debris(ref spawn, velocity, VecMath.RandomSignedScaled(MathConstants.Pi), scale * VecMath.RandomBetween(0.75f, 1.25f), VecMath.RandomInt(-16, 0));
            angle += step;
        }
        // Twice count bouncing shots start at random points within 32 × scale of the origin and
        // fly outward at 4 to 12 per update.
        for (int j = 0; j < count * 2; j++)
        {
            angle = VecMath.RandomSignedScaled(MathConstants.Pi);
            VecMath.Set(out direction, -VecMath.Sin(angle), VecMath.Cos(angle), 0f);
            spawn = ECvec.Add(origin, ECvec.Scale(ECvec.Scale(direction, VecMath.RandomScaled(32f)), scale));
            VecMath.ScaleTo(VecMath.RandomBetween(4f, 12f), direction, out velocity);
            new BouncingShot(ref spawn, ref velocity, VecMath.RandomBetween(0.5f, 2.5f));
        }
    }

    protected ECvec position;

    protected ECvec velocity;

    protected float angle;

    protected float speed;

    protected int phase;

    protected Ids.CellKind frame;

    protected int timer;
}
