/*
 * Checks that starting the game, run in its own process, reads the saved options back over values
 * changed in memory after saving.
 */
using System.Collections.Generic;
using Xunit;
using static GameDriver;

/// <summary>The jobs, through the running game and a virtual gamepad. One game at a time.</summary>
public class JobTests
{
    [Fact]
    public void StartReachesTitleMenuWithSavedOptions()
    {
        if (InChild(this)) return;
        SelectStorage();
        Settings.GetSetting(Settings.OptionId.BGM_VOLUME).Value = 40;
        Settings.GetSetting(Settings.OptionId.SCREENSIZE).Value = 135;
        Settings.Save();
        // These later values let the asserts pass only if the game reloads the saved file.
        Settings.GetSetting(Settings.OptionId.BGM_VOLUME).Value = 100;
        Settings.GetSetting(Settings.OptionId.SCREENSIZE).Value = 120;

        Run(Script());

        IEnumerable<int> Script()
        {
            foreach (int f in Until(AtTitleMenu, 1500)) yield return f;
            Assert.Equal(40, Settings.GetValue(Settings.OptionId.BGM_VOLUME));
            Assert.Equal(135, Settings.GetValue(Settings.OptionId.SCREENSIZE));
            // A saved volume of 40 gives a music scale of 0.4.
            Assert.Equal(0.4f, Music.VolumeScale);
        }
    }
}
