/*
 * Runs the intro as a step counter in Update. Step 0 waits; steps 1 and 2 fade in and hold each
 * panel in turn using index; step 3 fades the panels out in the same order; step 4 waits before
 * leaving. A CompositePad over all players allows skipping at any step, and Draw renders all four
 * panels every frame at their current alpha. The constructor starts the intro music and sets the
 * session clear color, which Shutdown puts back to black.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
/// <summary>
/// Intro screen: after a pause, fades in four quarter-screen panels one at a time, holds each,
/// fades them all out, then requests state 1.
/// </summary>
class IntroScene : SceneBase2
{
    protected class Panel
    {
        public Ids.CellKind Cell;
        public float X;
        public float Y;
        public float Alpha;
    }
    protected int step;
    private int timer;
    /// <summary>
    /// Panels 0 to 3 sit at (320,0), (320,240), (0,0) and (0,240), and the fades follow that index
    /// order.
    /// </summary>
    protected IntroScene.Panel[] sprites;
    private int index;
    private CompositePad pad = new CompositePad();
    public IntroScene()
    {
        this.sprites = new IntroScene.Panel[]
		{
			new IntroScene.Panel(),
			new IntroScene.Panel(),
			new IntroScene.Panel(),
			new IntroScene.Panel()
		};
        this.step = 0;
        this.timer = 0;
        this.sprites[0].Cell = Ids.CellKind.Cell1;
        this.sprites[0].X = 320f;
        this.sprites[0].Y = 0f;
        this.sprites[0].Alpha = 0f;
        this.sprites[1].Cell = Ids.CellKind.Cell2;
        this.sprites[1].X = 320f;
        this.sprites[1].Y = 240f;
        this.sprites[1].Alpha = 0f;
        this.sprites[2].Cell = Ids.CellKind.Cell3;
        this.sprites[2].X = 0f;
        this.sprites[2].Y = 0f;
        this.sprites[2].Alpha = 0f;
        this.sprites[3].Cell = Ids.CellKind.Cell4;
        this.sprites[3].X = 0f;
        this.sprites[3].Y = 240f;
        this.sprites[3].Alpha = 0f;
        this.index = 0;
        Music.Play("c70_5", false);
        SessionLocator.Current().ClearColor = new Color(123, 75, 75, 0);
    }
    ~IntroScene()
    {
    }
    public override void Shutdown()
    {
        // Destroying the pad lowers the live count, destroys its child pads and unregisters its
        // sync entry.
        this.pad.Destroy();
        if (SessionLocator.Current() != null)
        {
            SessionLocator.Current().ClearColor = Color.Black;
        }
        base.Shutdown();
    }
    public override void Update()
    {
        // The pad is polled through Update every frame, before the steps, so button checks below
        // see this frame's input.
        this.pad.Update();
        int num = this.step;
        switch (num)
        {
        case 0:
            // 64 frames of blank screen pass before the first panel appears.
            if (++this.timer >= 64)
            {
                this.step++;
            }
            break;
        case 1:
            // Adds about 1/96 per frame, so a panel takes roughly 96 frames to reach full opacity,
            // where it is clamped at 1.
            this.sprites[this.index].Alpha += 0.0104166674f;
            if (this.sprites[this.index].Alpha > 1f)
            {
                this.sprites[this.index].Alpha = 1f;
                this.timer = 0;
                this.step++;
            }
            break;
        case 2:
            // Holds each panel for 180 frames. After the fourth panel, index goes back to 0 for
            // the fade-out.
            if (++this.timer >= 180)
            {
                this.index++;
                if (this.index == 4)
                {
                    this.index = 0;
                    this.step++;
                }
                else
                {
                    this.step = 1;
                }
            }
            break;
        case 3:
            // At 1/16 per frame, an alpha starting at 1 reaches 0 after 16 frames and goes
            // negative on the 17th. That frame clamps it and moves on to the next panel.
            this.sprites[this.index].Alpha -= 0.0625f;
            if (this.sprites[this.index].Alpha < 0f)
            {
                this.sprites[this.index].Alpha = 0f;
                this.index++;
                if (this.index == 4)
                {
                    this.timer = 0;
                    this.step++;
                }
            }
            break;
        case 4:
            // Once 32 frames have passed, state 1 is requested on this frame and on every later
            // one until the scene changes.
            if (++this.timer >= 32)
            {
                StateMachine.RequestState(1);
            }
            break;
        }
        // The skip check runs after the step logic, in every step, and plays the cursor sound.
        if (this.pad.IsHeld(InputPad.Button4 | InputPad.Button8))
        {
            SoundManager.Request(SoundManager.SoundEffect.Pi);
            StateMachine.RequestState(1);
        }
    }
    public override void Draw()
    {
        for (int i = 0; i < 4; i++)
        {
            // Adding 160 and 120 to each quarter-screen corner gives the panel centre, drawn at
            // scale 2 with the panel's alpha.
            CellSprites.DrawCell(this.sprites[i].Cell, this.sprites[i].X + 160f, this.sprites[i].Y + 120f, 2f, new Color(1f, 1f, 1f, this.sprites[i].Alpha));
        }
        CellSprites.PrepareFrame();
        CellSprites.ResetFrame();
    }
    public override void HitTest()
    {
    }
    public override void LateUpdate()
    {
    }
}
