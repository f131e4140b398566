/*
 * Runs the title screen as a small state machine in Update. State 0 starts the title music if none
 * is playing and builds a new MainMenu. State 1 waits for a choice or for the idle timeout. State
 * 2 acts on the choice. States 30 and 50 wait for the settings or manual screen to leave
 * GameState.Menu empty and then go back to state 0. Each frame it also fades in and bobs cell 6,
 * eases the logo scale, and calls UpdateAll.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

class TitleScene : SceneBase2 {
    private Group menuGroup;
    private MainMenu mainMenu;
    private int lastSelection;
    protected int state;
    protected int pendingState;
    protected float textAlpha;
    protected float waveAngle;
    protected float logoScale;
    public TitleScene()
    {
        state = 0;
        pendingState = 0;
        textAlpha = 0f;
        waveAngle = 0f;
        logoScale = 3f;
        menuGroup = new Group();
    }
    public override void Shutdown()
    {
        menuGroup.Destroy();
        base.Shutdown();
    }
    public override void Update()
    {
        // menuGroup updates before the state switch reads mainMenu's IsFinished, IdleFrames and
        // SelectedIndex.
        menuGroup.Update();
        if (state == 0) {
            if (!Music.IsPlaying()) {
                Music.Play("c70_5", false);
            }
            menuGroup.Clear();
            // The new MainMenu is given lastSelection, which is 0 on the first pass and the
            // previous choice afterwards.
            mainMenu = new MainMenu(lastSelection);
            menuGroup.Add(mainMenu);
            state++;
        }
        switch (state) {
        case 1:
            if (mainMenu.IsFinished) {
                // The switch breaks here, so the choice is acted on in state 2 on the next Update.
                state++;
                break;
            }
            // 600 idle frames, about ten seconds at 60 frames a second, starts the demo: StartRound(true)
            // and not the StartRound(false) of a normal start.
            if (mainMenu.IdleFrames >= 600) {
                Music.Stop();
                SessionLocator.Current().StartRound(true);
                StateMachine.RequestState(2);
                return;
            }
            break;
        case 2:
            {
                lastSelection = mainMenu.SelectedIndex;
                // Any index other than 0, 1 or 2 leaves state at 2, so this switch runs again on
                // the next frame.
                switch (mainMenu.SelectedIndex) {
                case 0:
                    SessionLocator.Current().StartRound(false);
                    StateMachine.RequestState(2);
                    break;
                case 1:
                    menuGroup.Clear();
                    GameState.Menu.Add(new SettingsMenu());
                    // menuGroup was cleared, and state 0 builds a fresh MainMenu once the settings
                    // screen has left GameState.Menu.
                    state = 30;
                    break;
                case 2:
                    // SetFadeOut and SetFadeIn are paired around the manual: out when it opens and in once the
                    // menu stack is empty.
                    GameState.PauseScreen.SetFadeOut(15f);
                    GameState.Menu.Add(new ManualScreen());
                    state = 50;
                    break;
                }
                break;
            }
        case 30:
            if (GameState.Menu.Count != 0u) {
                break;
            }
            state = 0;
            break;
        case 50:
            if (GameState.Menu.Count == 0u) {
                GameState.PauseScreen.SetFadeIn(15f);
                state = 0;
            }
            break;
        }
        // textAlpha rises by OneNinetySecond each frame and is capped at 1. logoScale closes 1/256
        // of its gap to 2 each frame, so from 3 the first step gives about 2.996.
        textAlpha = VecMath.Min(textAlpha + MathConstants.OneNinetySecond, 1f);
        waveAngle += MathConstants.PiOver32;
        logoScale += (2f - logoScale) * 0.00390625f;
        UpdateAll();
    }
    public override void Draw()
    {
        CellSprites.DrawCell((Ids.CellKind)5, 320f, 240f, logoScale, Microsoft.Xna.Framework.Color.White);
        // Cell 6 bobs up to 8 units above and below y 160 as waveAngle grows.
        CellSprites.DrawCell((Ids.CellKind)6, 320f, 160f + VecMath.Sin(waveAngle) * 8f, 2f, new Microsoft.Xna.Framework.Color(1f, 1f, 1f, textAlpha));
        DebugText.SetScale(2);
        DebugText.SetColor(Microsoft.Xna.Framework.Color.White);
        DebugText.SetColor(Microsoft.Xna.Framework.Color.White);
        DebugText.SetCursor(6, 27);
        DebugText.Write("(C) 2006,2010 EXAMPLE STUDIO");
        DebugText.SetCursor(20, 28);
        DebugText.Write("MOUNT PUNCH");
        menuGroup.Apply();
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
