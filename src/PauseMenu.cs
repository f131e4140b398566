/*
 * Runs the pause menu. It shows a title and two choice labels, reads the current player's new key
 * presses, and writes the selection into a Box shared with PauseScreen. Confirming plays a sound
 * and adds a 15-tick Countdown, and the menu ends on a later step.
 */
using System.Collections.Generic;
using k = Microsoft.Xna.Framework.Input.Keys;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

class PauseMenu : SceneBase
{
    private int step;
    private Box<int> choice;

    private PlayerInput input;

    /*ポーズメニューに表示する情報*/
    private List<TileLabel> labels = new List<TileLabel>();

    /// <summary>
    /// Choice is a shared box so PauseScreen can read the selection after the menu ends.
    /// </summary>
    public PauseMenu(Box<int> status)
    {
        choice = status;

        GetSceneObjects().Add(new TileLabel("PAUSE", 13, 5, 5));
        labels.Add(new TileLabel("RESUME", 19, 14, 3));
        labels.Add(new TileLabel("RETURN TO TITLE", 19, 16, 3));

        foreach (TileLabel s in labels)
        {
            GetSceneObjects().Add(s);
        }

        //キー入力
        input = new PlayerInput((int)InputRecorder.GetInstance().PlayerIndex);
        input.IsEnabled = true;
        input.IsVisible = true;
        GetSceneObjects().Add(input);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    protected override void Setup()
    {
        uint keys = input.GetHeld();
        switch (step)
        {
            case 0:
                // 272 includes bit 256, the same bit PauseScreen checks to open the pause, so that
                // key both opens and confirms.
                if ((keys & 272u) != 0)
                {
                    SoundManager.Request(SoundManager.SoundEffect.Cursor);
                    step++;
                }
                else
                {
                    // This path forces choice 0, the RESUME label, and returns before the tint
                    // loop, so the labels keep their tint this tick.
                    if ((keys & 32u) != 0)
                    {
                        //ここで終わる
                        choice.Value = 0;
                        GetPhaseTasks().Add(new Countdown(15), CreateWrapper());

                        //あばよ
                        return;
                    }
                    else if ((keys & 3u) != 0)
                    {
                        // Bits 1 and 2 are the ones PlayerInput sets for vertical stick movement.
                        // XOR with 1 toggles the choice between 0 and 1, matching the two labels.
                        choice.Value ^= 0x1;

                        SoundManager.Request(SoundManager.SoundEffect.Cursor);
                    }
                }
                break;
            case 1:
                GetPhaseTasks().Add(new Countdown(15));
                step++;
                break;
            case 2:
                SetDone();
                break;
        }

        for (int i = 0; i < labels.Count; ++i)
        {
            // The label whose index equals the choice is tinted red, and every other label is
            // tinted white.
            labels[i].Tint = i == choice.Value ? Color.Red : Color.White;
        }
    }
}
