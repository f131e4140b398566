/*
 * Drives the live game through scripted input to check the title menu, the idle demo, pausing and
 * the manual. Each test returns at once when InChild says so; otherwise Run steps the game and
 * resumes the nested Script iterator, waiting out each number it yields. Tap, Set and Until from
 * GameDriver press buttons and wait on conditions. Field reads named members of game objects, so
 * the scripts can check state the screens keep to themselves.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Microsoft.Xna.Framework;
using Xunit;
using static GameDriver;

/// <summary>Title menu, demo, pause and manual, through the running game.</summary>
public class MenuTests
{
    [Fact]
    public void TitleMenuWrapsOpensOptionsAndBackExits()
    {
        if (InChild(this)) return;
        // The script can only end through Assert.Fail, so Run reporting true means the game closed
        // on its own after BACK.
        bool exitedByItself = Run(Script());
        Assert.True(exitedByItself);
        Assert.Equal(new Color(0, 0, 0, 255), GameHost.fadeColor);

        IEnumerable<int> Script()
        {
            foreach (int f in ToTitleMenu()) yield return f;
            Assert.Equal(0, TitleMenu().SelectedIndex);
            // Three Downs from item 0 land on 0 again, so the title menu has three items and Down
            // wraps from the last to the first.
            foreach (int f in Tap(Down, Down, Down)) yield return f;
            Assert.Equal(0, TitleMenu().SelectedIndex);
            // Up from item 0 wraps the other way, to item 2.
            foreach (int f in Tap(Up)) yield return f;
            Assert.Equal(2, TitleMenu().SelectedIndex);
            // Up from 2 selects item 1, and A opens the settings menu that the next asserts
            // expect.
            foreach (int f in Tap(Up, A)) yield return f;
            foreach (int f in Until(() => GameState.Menu.Count == 1)) yield return f;
            yield return 5;
            Assert.IsType<SettingsMenu>(First(GameState.Menu));
            Assert.False(GameHost.menuActive);
            // Up from VIBRATION wraps to EXIT.
            foreach (int f in Tap(Up, A)) yield return f;
            foreach (int f in Until(() => GameState.Menu.Count == 0 && AtTitleMenu())) yield return f;
            // After EXIT the title cursor is still on item 1, the item the settings were opened
            // from.
            Assert.Equal(1, TitleMenu().SelectedIndex);
            yield return 5;
            foreach (int f in Tap(Back)) yield return f;
            // Each pass yields 1; if the game is still running after 120 of them, the test fails.
            for (int i = 0; i < 120; i++) yield return 1;
            Assert.Fail("BACK did not end the game");
        }
    }

    [Fact]
    public void IdleMenuStartsDemoThatScoresAndALeavesIt()
    {
        if (InChild(this)) return;
        Run(Script());

        IEnumerable<int> Script()
        {
            foreach (int f in ToTitleMenu()) yield return f;
            // No input is given, so only idling at the title can start the gameplay screen; the
            // wait is capped at 700.
            foreach (int f in Until(() => StateMachine.GetCurrent() is GameplayScreen, 700)) yield return f;
            Assert.True(SessionLocator.Current().IsDemo);
            // The demo has to score by itself, since the script presses nothing.
            foreach (int f in Until(() => SessionLocator.Current().GetScore() > 0, 3000)) yield return f;
            foreach (int f in Tap(A)) yield return f;
            foreach (int f in Until(AtTitleMenu)) yield return f;
        }
    }

    [Fact]
    public void StartPausesBResumesAndReturnToTitle()
    {
        if (InChild(this)) return;
        Run(Script());

        IEnumerable<int> Script()
        {
            foreach (int f in ToTitleMenu()) yield return f;
            foreach (int f in Tap(Start)) yield return f;
            foreach (int f in Until(() => StateMachine.GetCurrent() is GameplayScreen)) yield return f;
            Assert.False(SessionLocator.Current().IsDemo);
            yield return 30;
            // Fetched once before pausing; the later checks read choice.Value and expect it to
            // follow the pause screen's selection.
            Box<int> choice = Field<Box<int>>(GameState.PauseScreen, "pauseChoice");
            foreach (int f in Tap(Start)) yield return f;
            Assert.True(GameState.Paused);
            Assert.Equal(0, choice.Value);
            foreach (int f in Tap(B)) yield return f;
            foreach (int f in Until(() => !GameState.Paused, 60)) yield return f;
            Assert.IsType<GameplayScreen>(StateMachine.GetCurrent());
            // Start pauses again and Down moves the choice from 0 to 1, which A then uses to
            // return to the title.
            foreach (int f in Tap(Start, Down)) yield return f;
            Assert.Equal(1, choice.Value);
            foreach (int f in Tap(A)) yield return f;
            foreach (int f in Until(AtTitleMenu)) yield return f;
        }
    }

    [Fact]
    public void ManualScrollsAndBClosesIt()
    {
        if (InChild(this)) return;
        // A comma as the decimal separator: the manual's "#B:0.5#" still gives half size.
        CultureInfo.CurrentCulture = CultureInfo.GetCultureInfo("de-DE");
        Run(Script());

        IEnumerable<int> Script()
        {
            foreach (int f in ToTitleMenu()) yield return f;
            // Up from item 0 wraps to item 2, which opens the manual.
            foreach (int f in Tap(Up, A)) yield return f;
            foreach (int f in Until(() => GameState.Menu.Count == 1)) yield return f;
            yield return 5;
            ManualScreen manual = Assert.IsType<ManualScreen>(First(GameState.Menu));
            // The pause screen's Fade must reach 0 while the manual is open, and it must return to
            // 1 once the manual closes.
            foreach (int f in Until(() => GameState.PauseScreen.Fade == 0f, 60)) yield return f;
            // Button icons at 0.5, the picture at 1, the box at 100.
            List<float> scales = new List<float>();
            // Walks the scene objects backwards through Previous, collecting the X scale of every
            // TextureSprite; duplicates are dropped and the rest sorted before comparing.
            for (Behavior item = First(manual.GetSceneObjects()); item != null; item = item.Previous)
                if (item is TextureSprite sprite) scales.Add(Field<Vector2Data>(sprite, "Scale").X);
            Assert.Equal(new[] { 0.5f, 1f, 100f }, scales.Distinct().OrderBy(s => s));
            // Holding Down scrolls m_ui_shift.Y above 0; a shorter Up hold must lower it by at
            // least 1 without going below 0.
            Set(Down, true);
            yield return 10;
            Set(Down, false);
            float scrolled = Field<Vector2>(manual, "m_ui_shift").Y;
            Assert.True(scrolled > 0f);
            Set(Up, true);
            yield return 5;
            Set(Up, false);
            Assert.InRange(Field<Vector2>(manual, "m_ui_shift").Y, 0f, scrolled - 1f);
            foreach (int f in Tap(B)) yield return f;
            foreach (int f in Until(() => GameState.Menu.Count == 0, 60)) yield return f;
            foreach (int f in Until(() => GameState.PauseScreen.Fade == 1f, 60)) yield return f;
        }
    }
}
