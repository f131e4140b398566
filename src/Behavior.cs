/*
 * Base for per-frame objects: a subclass supplies OnTick, which Update runs whether or not the
 * behavior is enabled, and may override OnApply, which Apply runs only while enabled, and
 * OnDestroy, which Destroy runs. A static counter tracks how many behaviors have been constructed
 * but not yet destroyed. Next and Previous are bare links that callers maintain themselves.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
abstract class Behavior
{
    public enum State
    {
        Idle = 0,
        Active = 1,
        Done = 2,
    }

    private Behavior.State state;
    private Behavior next;
    private Behavior previous;
    /// <summary>
    /// Every constructor increments this, wrappers included, and Destroy decrements it; LiveCount
    /// reports the current value.
    /// </summary>
    private static int liveCount;
    private bool enabled = true;
    public Behavior()
    {
        Behavior.liveCount++;
    }
    /// <summary>
    /// No enabled check here; only Apply looks at the flag.
    /// </summary>
    public void Update()
    {
        this.OnTick();
    }
    public void Apply()
    {
        if (this.enabled)
        {
            this.OnApply();
        }
    }
    public void Destroy()
    {
        Behavior.liveCount--;
        this.OnDestroy();
    }
    public static int LiveCount
    {
        get
        {
            return Behavior.liveCount;
        }
    }
    public void SetIdle()
    {
        this.state = Behavior.State.Idle;
    }
    public void SetActive()
    {
        this.state = Behavior.State.Active;
    }
    public void SetDone()
    {
        this.state = Behavior.State.Done;
    }
    public Behavior.State CurrentState
    {
        get
        {
            return this.state;
        }
    }
    public Behavior Previous
    {
        get
        {
            return this.previous;
        }
        set
        {
            this.previous = value;
        }
    }
    public Behavior Next
    {
        get
        {
            return this.next;
        }
        set
        {
            this.next = value;
        }
    }
    public void Enable()
    {
        this.enabled = true;
    }
    public void Disable()
    {
        this.enabled = false;
    }
    public Behavior CreateWrapper()
    {
        return new Behavior.Wrapper(this);
    }
    protected virtual void OnApply()
    {
    }
    protected virtual void OnDestroy()
    {
    }
    protected abstract void OnTick();
    /// <summary>
    /// When ticked, a wrapper marks both the wrapped behavior and itself Done, so running the
    /// wrapper once finishes its owner.
    /// </summary>
    private class Wrapper : Behavior
    {
        private Behavior target;
        public Wrapper(Behavior owner)
        {
            this.target = owner;
        }
        protected override void OnTick()
        {
            this.target.SetDone();
            this.SetDone();
        }
    }
}
