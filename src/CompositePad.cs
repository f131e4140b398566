/*
 * Merges up to four PlayerInput pads into one InputPad. The constructor creates a child for each
 * set bit of the player mask. Poll ORs the children's button masks and sums their sticks, clamping
 * each sum to unit length. The Children properties push the enabled and visible flags down to
 * every child, and OnDestroy destroys the children before the base unregisters.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using System;
class CompositePad : InputPad
{
    private PlayerInput[] pads = new PlayerInput[4];
    /// <summary>
    /// 15 sets bits 0 to 3, so all four players get a pad.
    /// </summary>
    public CompositePad() : this(15)
    {
    }
    public CompositePad(int playerMask)
    {
        for (int i = 0; i < this.pads.Length; i++)
        {
            // A mask of 5 (binary 0101) creates pads 0 and 2 and leaves slots 1 and 3 null, which
            // every loop below skips.
            if ((playerMask & 1 << i) != 0)
            {
                this.pads[i] = new PlayerInput(i);
            }
        }
    }
    protected override void OnDestroy()
    {
        for (int i = 0; i < this.pads.Length; i++)
        {
            if (this.pads[i] != null)
            {
                this.pads[i].Destroy();
            }
        }
        base.OnDestroy();
    }
    protected override void Poll()
    {
        // Both masks are cleared first because the loop only ORs into them.
        this.pressedMask = (this.heldMask = 0u);
        for (int i = 0; i < this.pads.Length; i++)
        {
            if (this.pads[i] != null)
            {
                this.pressedMask |= this.pads[i].GetPressed();
                this.heldMask |= this.pads[i].GetHeld();
            }
        }
        Vector2 vector = Vector2.Zero;
        Vector2 vector2 = Vector2.Zero;
        for (int i = 0; i < this.pads.Length; i++)
        {
            if (this.pads[i] != null)
            {
                // A dead zone of 0 is passed, so raw magnitudes are summed: two players pushing
                // fully right give (2,0), which is clamped to (1,0).
                vector += this.pads[i].GetLeftStick(0f);
                vector2 += this.pads[i].GetRightStick(0f);
            }
        }
        this.leftStick = this.ClampToUnit(ref vector);
        this.rightStick = this.ClampToUnit(ref vector2);
    }
    public bool ChildrenEnabled
    {
        get
        {
            return this.isEnabled;
        }
        set
        {
            this.isEnabled = value;
            for (int i = 0; i < this.pads.Length; i++)
            {
                if (this.pads[i] != null)
                {
                    this.pads[i].IsEnabled = value;
                }
            }
        }
    }
    public bool ChildrenVisible
    {
        get
        {
            return this.isVisible;
        }
        set
        {
            this.isVisible = value;
            for (int i = 0; i < this.pads.Length; i++)
            {
                if (this.pads[i] != null)
                {
                    this.pads[i].IsVisible = value;
                }
            }
        }
    }
    public Vector2 GetStick(float deadZone)
    {
        Vector2 vector = Vector2.Zero;
        for (int i = 0; i < this.pads.Length; i++)
        {
            if (this.pads[i] != null)
            {
                // The left and right sticks of every pad are added into one vector, each after its
                // own dead zone.
                vector += this.pads[i].GetLeftStick(deadZone);
                vector += this.pads[i].GetRightStick(deadZone);
            }
        }
        return this.ClampToUnit(ref vector);
    }
    public Vector2 ClampToUnit(ref Vector2 value)
    {
        // Keeps the direction and caps the length at 1: (3,4) has length 5 and comes back as
        // (0.6,0.8). A zero vector gives Atan2(0,0)=0 and length 0, so it stays zero.
        float length = (float)Math.Sqrt(value.X * value.X + value.Y * value.Y);
        if (length > 1f)
        {
            length = 1f;
        }
        float angle = (float)System.Math.Atan2(value.Y, value.X);
        return new Vector2((float)Math.Cos(angle) * length, (float)Math.Sin(angle) * length);
    }
    protected override void OnTick()
    {
    }
}
