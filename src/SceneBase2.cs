/*
 * Abstract StateMachine scene base that declares a phase enum and passes Shutdown straight through
 * to its base.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
abstract class SceneBase2 : StateMachine
{
    public enum ScenePhase
    {
        Init,
        Play,
        Pause,
        Exit,
    }
    ~SceneBase2()
    {
    }
    public override void Shutdown()
    {
        base.Shutdown();
    }
}
