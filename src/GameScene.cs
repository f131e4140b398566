/*
 * The scene that runs the game's state machine. Building it creates the stage factory, a session,
 * the text renderer and the input recorder, and then starts the machine; OnDestroy tears these
 * down again. On every tick where SceneBase has no phase tasks, RunFrame advances the current
 * state once, and OnApply draws that state.
 */
using Microsoft.Xna.Framework; 
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

internal class GameScene : SceneBase
{
    private static GameScene instance;

    private StateFactory stateFactory;

    private Session session;

    public GameScene(bool option, int width, int height, int frameRate, bool enabled)
    {
        GameScene.instance = this;
        this.stateFactory = new StageFactory();
        this.session = new Session();
        this.LoadResources();
        this.LoadAudio();
        // Text glyphs start at cell 145 and are 8 pixels wide.
        TextRenderer.Create(145, 8);
        InputRecorder.Create();
        // The machine starts at choice 0, which the factory maps to IntroScene.
        StateMachine.Setup(this.stateFactory, 0);
    }

    protected override void OnDestroy()
    {
        // Teardown runs in the reverse order of the constructor, ending with clearing the static
        // instance.
        StateMachine.ExitIfActive();
        InputRecorder.Destroy();
        TextRenderer.Shutdown();
        this.session.Release();
        this.session = null;
        GameScene.instance = null;
        base.OnDestroy();
    }

    ~GameScene()
    {
    }

    protected override void Setup()
    {
        // SceneBase.OnTick calls Setup whenever the phase task list is empty, so with no tasks
        // queued a state-machine frame runs on every tick.
        this.RunFrame();
    }

    protected override void OnApply()
    {
        if (StateMachine.GetCurrent() != null)
        {
            StateMachine.GetCurrent().Draw();
        }
    }

    private bool RunFrame()
    {
        bool result = true;
        // A pending state is entered here, before input is polled and before the state gets its
        // first Update.
        if (!StateMachine.IsPrimed())
        {
            StateMachine.EnterRequested();
        }
        InputHelper.PollInput();
        // The call order is fixed: Update, HitTest, LateUpdate, then RequestChange, after the clear
        // colour is taken from the session.
        StateMachine.GetCurrent().Update();
        StateMachine.GetCurrent().HitTest();
        StateMachine.GetCurrent().LateUpdate();
        GameHost.clearColor = SessionLocator.Current().ClearColor;
        StateMachine.GetCurrent().RequestChange();
        if (!StateMachine.IsActive() || !result)
        {
            // A state that is no longer active is exited only after its change request for this
            // frame has been made.
            StateMachine.ExitCurrent();
        }
        return result;
    }

    private void LoadResources()
    {
    }

    private void LoadAudio()
    {
    }

    private void UnloadResources()
    {
    }
}
