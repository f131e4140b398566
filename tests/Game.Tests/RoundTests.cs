/*
 * Plays whole rounds, the game-over ranking and the options screen through scripted input. Two
 * tests first delete a save file, then check when it is written. Afterwards they start a follow-up
 * method through Child. That method has no Fact attribute, so it only runs this way, and it checks
 * what a new start reads back from the saved file. StartRound, PlayToRanking, OpenOptions and
 * Shown are shared steps that the scripts chain.
 */
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;
using static GameDriver;

/// <summary>A round, game over with the ranking, and the options, through the running game.</summary>
public class RoundTests
{
    /// <summary>
    /// Start from the title opens a new round; the wait ends once the gameplay screen is current,
    /// then a few more steps let it settle.
    /// </summary>
    static IEnumerable<int> StartRound()
    {
        foreach (int f in Tap(Start)) yield return f;
        foreach (int f in Until(() => StateMachine.GetCurrent() is GameplayScreen)) yield return f;
        yield return 5;
    }

    [Fact]
    public void RoundMovesLaunchesAndCountsDepth()
    {
        if (InChild(this)) return;
        Run(Script());

        IEnumerable<int> Script()
        {
            foreach (int f in ToTitleMenu()) yield return f;
            foreach (int f in StartRound()) yield return f;
            Session session = SessionLocator.Current();
            InputRecorder recorder = InputRecorder.GetInstance();
            Assert.False(session.IsDemo);
            Assert.True(recorder.IsRecording());
            // A new round begins with 3 lives, 0 experience and 50 needed for the next level.
            Assert.Equal((3, 0, 50), (session.Life, session.GetExp(), session.GetNextExp()));
            float x = session.PlayerPosition.X;
            // Holding Right for 20 steps must move the player more than 20 units.
            Set(Right, true);
            yield return 20;
            Set(Right, false);
            Assert.True(session.PlayerPosition.X > x + 20f);
            // While recording, the buffer must contain the value 2048 after Right was held.
            Assert.Contains(recorder.GetInputBuffer(), v => v == 2048u);
            Assert.Empty(Actors<SegmentedWorm>());
            // Up held during an A tap must launch exactly one SegmentedWorm and play the SE_shoot
            // cue.
            Set(Up, true);
            foreach (int f in Tap(A)) yield return f;
            Set(Up, false);
            Assert.Single(Actors<SegmentedWorm>());
            Assert.Contains("SE_shoot", PlayingCues());
            foreach (int f in Until(() => session.GetDepth() >= 1, 400)) yield return f;
        }
    }

    /// <summary>
    /// The bonus is added at the start, so the final score is at least that much. Ranking entry 0
    /// must then be this round's score and depth, and it must be highlighted as the new top.
    /// </summary>
    static IEnumerable<int> PlayToRanking(uint score)
    {
        foreach (int f in StartRound()) yield return f;
        Session session = SessionLocator.Current();
        session.AddScore((int)score);
        // Nothing held: the player falls to the floor again and again and loses its lives.
        foreach (int f in Until(() => !session.IsPlaying, 6000)) yield return f;
        Assert.Equal(0, session.Life);
        GameplayScreen screen = (GameplayScreen)StateMachine.GetCurrent();
        // The wait lasts until all 20 ranking entries have been revealed.
        foreach (int f in Until(() => Field<int>(screen, "revealedEntries") == 20, 600)) yield return f;
        Assert.Equal(0, Field<int>(screen, "highlightIndex"));
        session.ScoreTable.GetRecord(0, out uint first, out int depth);
        Assert.True(session.GetScore() >= score);
        Assert.Equal((session.GetScore(), session.GetDepth()), (first, depth));
        // A leaves the ranking for the intro scene.
        foreach (int f in Tap(A)) yield return f;
        foreach (int f in Until(() => StateMachine.GetCurrent() is IntroScene, 60)) yield return f;
    }

    [Fact]
    public void GameOverRanksTheScoreAndSavesItOnlyWhenPaid()
    {
        if (InChild(this)) return;
        // The file is removed first, so any file found later was written by this script.
        string file = SaveFile("score.dat");
        if (File.Exists(file)) File.Delete(file);
        Run(Script());
        Child(this, nameof(NextStartLoadsTheSavedRanking));

        IEnumerable<int> Script()
        {
            foreach (int f in ToTitleMenu()) yield return f;
            // The licence stand-in answers trial: the ranking is not written.
            foreach (int f in PlayToRanking(50000)) yield return f;
            yield return 90;
            Assert.False(File.Exists(file));
            // The first round runs in trial mode; after that, the game counts as paid and the
            // second round's ranking must be written.
            Guide.SimulateTrialMode = false;
            foreach (int f in ToTitleMenu()) yield return f;
            foreach (int f in PlayToRanking(60000)) yield return f;
            foreach (int f in Until(() => File.Exists(file), 120)) yield return f;
            yield return 60;
        }
    }

    public void NextStartLoadsTheSavedRanking()
    {
        Run(Script());

        IEnumerable<int> Script()
        {
            foreach (int f in ToTitleMenu()) yield return f;
            WGScoreTable table = SessionLocator.Current().ScoreTable;
            // Both rounds are in the table read back, so the file written after the paid round
            // also held the trial round's entry.
            table.GetRecord(0, out uint first, out _);
            table.GetRecord(1, out uint second, out _);
            // The two rounds of the test before, each its own bonus plus what the player scored.
            Assert.InRange(first, 60000u, 99999999u);
            Assert.InRange(second, 50000u, 59999u);
        }
    }

    /// <summary>
    /// Down from title item 0 selects item 1, and A opens the options menu.
    /// </summary>
    static IEnumerable<int> OpenOptions()
    {
        foreach (int f in ToTitleMenu()) yield return f;
        foreach (int f in Tap(Down, A)) yield return f;
        foreach (int f in Until(() => GameState.Menu.Count == 1)) yield return f;
        yield return 5;
    }

    /// <summary>
    /// Returns the trimmed text of the second TileLabel of the given option row, the value that row
    /// currently shows.
    /// </summary>
    static string Shown(int item)
    {
        List<MenuItem> items = Field<List<MenuItem>>(First(GameState.Menu), "menuItems");
        return Field<List<TileLabel>>(items[item], "items")[1].Text.Trim();
    }

    [Fact]
    public void OptionsChangeClampWrapAndSaveOnlyChanges()
    {
        if (InChild(this)) return;
        string file = SaveFile("option.dat");
        if (File.Exists(file)) File.Delete(file);
        Run(Script());
        Child(this, nameof(NextStartAppliesAndReloadsOptions));

        IEnumerable<int> Script()
        {
            foreach (int f in OpenOptions()) yield return f;
            // VIBRATION: right toggles OFF to ON, and wraps back to OFF.
            foreach (int f in Tap(Right)) yield return f;
            Assert.Equal(("ON", 1), (Shown(0), Settings.GetValue(Settings.OptionId.VIBRATION)));
            foreach (int f in Tap(Right)) yield return f;
            Assert.Equal("OFF", Shown(0));
            foreach (int f in Tap(Left)) yield return f;
            Assert.Equal("ON", Shown(0));
            // BGM VOLUME: held left repeats down to 0 and stays there; right raises it.
            foreach (int f in Tap(Down, Down)) yield return f;
            Set(Left, true);
            // 130 steps of held Left bring the volume down to 0, and it stays there; two Rights
            // then give 2.
            yield return 130;
            Set(Left, false);
            Assert.Equal(0, Settings.GetValue(Settings.OptionId.BGM_VOLUME));
            foreach (int f in Tap(Right, Right)) yield return f;
            Assert.Equal(("2", 2), (Shown(2), Settings.GetValue(Settings.OptionId.BGM_VOLUME)));
            // SE VOLUME: left lowers it.
            foreach (int f in Tap(Down, Left)) yield return f;
            // One Left gives 99, so SE VOLUME started at 100.
            Assert.Equal(99, Settings.GetValue(Settings.OptionId.SE_VOLUME));
            // Changing values alone writes no file.
            Assert.False(File.Exists(file));
            // Four Ups from item 3 wrap past item 0 to item 6, EXIT, which saves the changes.
            foreach (int f in Tap(Up, Up, Up, Up, A)) yield return f;
            foreach (int f in Until(() => File.Exists(file) && AtTitleMenu(), 120)) yield return f;
            yield return 60;
        }
    }

    public void NextStartAppliesAndReloadsOptions()
    {
        string file = SaveFile("option.dat");
        Run(Script());

        IEnumerable<int> Script()
        {
            foreach (int f in OpenOptions()) yield return f;
            // The saved values are read back on this start.
            Assert.Equal((1, 2, 99), (Settings.GetValue(Settings.OptionId.VIBRATION), Settings.GetValue(Settings.OptionId.BGM_VOLUME), Settings.GetValue(Settings.OptionId.SE_VOLUME)));
            // The BGM volume of 2 is applied as a music volume scale of 0.02.
            Assert.Equal(0.02f, Music.VolumeScale);
            // Right raises BGM VOLUME to 3 without saving.
            foreach (int f in Tap(Down, Down, Right)) yield return f;
            Assert.Equal("3", Shown(2));
            // STORAGE DEVICE SELECT reloads option.dat and shows what it holds.
            foreach (int f in Tap(Down, Down, Down, A)) yield return f;
            // The reload brings back the saved 2 and drops the unsaved 3.
            foreach (int f in Until(() => Shown(2) == "2", 200)) yield return f;
            Assert.Equal(2, Settings.GetValue(Settings.OptionId.BGM_VOLUME));
            // Nothing changed since the reload: EXIT writes nothing.
            yield return 60;
            // With the file deleted, any write made by EXIT would show up as a new file.
            File.Delete(file);
            foreach (int f in Tap(Down, A)) yield return f;
            foreach (int f in Until(AtTitleMenu, 120)) yield return f;
            yield return 90;
            Assert.False(File.Exists(file));
        }
    }
}
