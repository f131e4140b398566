/*
 * Plays a short sequence of sprite cells that drifts by a fixed velocity each tick, then replaces
 * itself with a stationary ExpItem. The set number picks the starting and last cell. Update
 * advances the cell and the position, and Draw renders the current cell with a rotation chosen
 * once in the constructor.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

class FrameAnimation : Actor
{
    protected int frameSet;
    protected ECvec position;
    protected ECvec velocity;

    protected float rotation;

    protected Ids.CellKind frame;

    protected int frameTicks;

    enum FrameSet
    {
        Short,
        Long,
        Extra
    }

    public FrameAnimation(int set, ref ECvec posi, ref ECvec move) : base(11)
    {
        frameSet = set;
        position = posi;
        velocity = move;

        rotation = VecMath.RandomSignedScaled((float)Math.PI);

        // Only Short and Long set a starting cell here: Short starts at cell 45 and Long at cell
        // 49, the first cells of their sequences.
        switch ((FrameSet)frameSet)
        {
            case FrameSet.Short: frame = Ids.CellKind.Cell45; break;
            case FrameSet.Long: frame = Ids.CellKind.Cell49; break;
        }

        frameTicks = 0;
    }

    ~FrameAnimation()
    {
    }

    public override bool Update()
    {
        switch ((FrameSet)frameSet)
        {
            case FrameSet.Short:

                // Advances one cell every 6 frames: cells 45 to 48 take 24 frames, 49 to 52
                // likewise.
                if (++frameTicks >= 6)
                {
                    frame = (Ids.CellKind)((int)frame + 1);
                    frameTicks = 0;
                    if ((int)frame > (int)Ids.CellKind.Cell48)
                    {
                        // When the sequence ends, a stationary ExpItem is spawned at the
                        // last position.
                        new ExpItem(ref position, VecMath.GetZero());
                        // Returning false ends the actor before the move below, so the final tick
                        // does not advance the position.
                        return false;
                    }
                }

                break;
            case FrameSet.Long:

                if (++frameTicks >= 6)
                {
                    frame = (Ids.CellKind)((int)frame + 1);
                    frameTicks = 0;
                    if ((int)frame > (int)Ids.CellKind.Cell52)
                    {
                        new ExpItem(ref position, VecMath.GetZero());
                        return false;
                    }
                }

                break;
        }

        // Movement runs on every tick the animation is alive, after the cell check. A velocity of
        // (1, 0) moves it 1 unit to the right per tick.
        position = ECvec.Add(position, velocity);

        return true;
    }

    public override void Draw()
    {
        CellSprites.DrawCellAt(frame, position, rotation, 2f, Color.White);
    }
}
