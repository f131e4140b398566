/*
 * Abstract input source whose subclass overrides Poll to set the pressed and held masks and the
 * two stick vectors. Tick polls and then runs a key-repeat state machine over the buttons chosen
 * by Configure. The machine produces a one-tick repeat mask that GetHeld merges in. Stick reads
 * pass through a dead zone. The pad registers itself with a SyncRegistry on construction and
 * unregisters in OnDestroy.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using System;
abstract class InputPad : Behavior, IVSync
{
    public const uint Button0 = 1u;
    public const uint Button1 = 2u;
    public const uint Button2 = 4u;
    public const uint Button3 = 8u;
    public const uint Button4 = 16u;
    public const uint Button5 = 32u;
    public const uint Button6 = 64u;
    public const uint Button7 = 128u;
    public const uint Button8 = 256u;
    public const uint Button9 = 512u;
    /// <summary>
    /// 0xF covers bits 0 to 3, that is Button0 through Button3.
    /// </summary>
    public const uint AllButtons = 0xfu;
    protected uint pressedMask;
    protected uint heldMask;
    protected uint lastMask;
    protected Vector2 leftStick;
    protected Vector2 rightStick;
    protected bool isEnabled;
    protected bool isVisible;
    private SyncRegistry registry;
    private uint repeatMask;
    private uint repeatDelay;
    private uint repeatInterval;
    private uint repeatCounter;
    private uint repeatState;
    private uint repeatPressed;
    protected abstract void Poll();
    public InputPad()
    {
        this.registry = new SyncRegistry(this);
    }
    protected override void OnDestroy()
    {
        this.registry.Unregister();
        base.OnDestroy();
    }
    public void Tick()
    {
        this.Poll();
        // repeatPressed lasts a single Tick, so a repeat shows up in GetHeld for that tick only.
        this.repeatPressed = 0u;
        switch (this.repeatState)
        {
        // Idle state: it arms as soon as any configured button appears in GetHeld. repeatPressed
        // was just zeroed, so only heldMask counts here.
        case 0u:
            if ((this.repeatMask & this.GetHeld()) != 0u)
            {
                this.repeatCounter = 0u;
                this.repeatState += 1u;
                return;
            }
            return;
        // With delay 20 and interval 5, the first repeat fires after 20 Ticks with a configured
        // button in the pressed mask, and state 2 begins. After that a repeat fires every 5 Ticks.
        // Losing the button in any tick returns the machine to state 0.
        case 1u:
            if ((this.repeatMask & this.GetPressed()) != 0u)
            {
                if (++this.repeatCounter >= this.repeatDelay)
                {
                    this.repeatPressed = this.GetPressed();
                    this.repeatCounter = 0u;
                    this.repeatState += 1u;
                    return;
                }
            }
            else
            {
                this.repeatState = 0u;
            }
            return;
        case 2u:
            if ((this.repeatMask & this.GetPressed()) != 0u)
            {
                if (++this.repeatCounter >= this.repeatInterval)
                {
                    this.repeatPressed = this.GetPressed();
                    this.repeatCounter = 0u;
                    return;
                }
            }
            else
            {
                this.repeatState = 0u;
            }
            return;
        default:
            return;
        }
    }
    public uint GetPressed()
    {
        return this.pressedMask;
    }
    public bool IsPressed(uint buttons)
    {
        return (this.pressedMask & buttons) != 0u;
    }
    public uint GetHeld()
    {
        return this.heldMask | this.repeatPressed;
    }
    /// <summary>
    /// Unlike GetHeld, this checks heldMask alone and ignores repeats.
    /// </summary>
    public bool IsHeld(uint buttons)
    {
        return (this.heldMask & buttons) != 0u;
    }
    public bool IsEnabled
    {
        get
        {
            return this.isEnabled;
        }
        set
        {
            this.isEnabled = value;
        }
    }
    public bool IsVisible
    {
        get
        {
            return this.isVisible;
        }
        set
        {
            this.isVisible = value;
        }
    }
    public Vector2 GetLeftStick(float deadZone)
    {
        return this.ApplyDeadZone(ref this.leftStick, deadZone);
    }
    public Vector2 GetRightStick(float deadZone)
    {
        return this.ApplyDeadZone(ref this.rightStick, deadZone);
    }
    private Vector2 ApplyDeadZone(ref Vector2 stick, float deadZone)
    {
        // Compares the squared length against deadZone and rescales the part above it. Stick
        // (0.6,0.8) with dead zone 0.2 gives (1-0.2)/(1-0.2)=1 along the same angle. With dead
        // zone 0, the output length equals the squared input length.
        float squaredLength = stick.X * stick.X + stick.Y * stick.Y;
        if (squaredLength > deadZone)
        {
            float scaled = (squaredLength - deadZone) / (1f - deadZone);
            float angle = (float)System.Math.Atan2(stick.Y, stick.X);
            return new Vector2((float)System.Math.Cos(angle) * scaled, (float)System.Math.Sin(angle) * scaled);
        }
        return new Vector2(0f, 0f);
    }
    /// <summary>
    /// Also resets the repeat machine to idle, so reconfiguring mid-repeat starts the delay over.
    /// </summary>
    public void Configure(uint mask, uint delay, uint interval)
    {
        this.repeatMask = mask;
        this.repeatDelay = delay;
        this.repeatInterval = interval;
        this.repeatCounter = 0u;
        this.repeatState = 0u;
        this.repeatPressed = 0u;
    }
}
