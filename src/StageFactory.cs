/*
 * Builds a fresh state object for each choice it is asked for; GameScene hands the factory to
 * StateMachine.Setup. Any choice other than 0, 1 or 2 gives null.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

/// <summary>
/// Maps choice ids to states: 0 is IntroScene, 1 is TitleScene, 2 is GameplayScreen.
/// </summary>
internal class StageFactory : StateFactory
{
    public override StateMachine Create(int choice)
    {
        StateMachine state = null;
        switch ((Ids.Choice)choice)
        {
            case (Ids.Choice)0:
                state = new IntroScene();
                break;
            case (Ids.Choice)1:
                state = new TitleScene();
                break;
            case (Ids.Choice)2:
                state = new GameplayScreen();
                break;
        }
        return state;
    }
}
