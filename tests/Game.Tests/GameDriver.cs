using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework;
using Game;

/// <summary>
/// Runs the real MainGame as Program.Main does, frame by frame, with an SDL virtual gamepad
/// attached in this process. A script yields the number of frames to wait between its steps.
/// </summary>
static class GameDriver
{
    public const int A = 0, B = 1, Back = 4, Start = 6, Up = 11, Down = 12, Left = 13, Right = 14;

    static IntPtr pad;

    static GameDriver()
    {
        // The same libSDL2 that MonoGame loaded: its own copy on x64, Debian's elsewhere.
        NativeLibrary.SetDllImportResolver(typeof(GameDriver).Assembly, (name, asm, path) =>
        {
            string own = Path.Combine(AppContext.BaseDirectory, "runtimes", RuntimeInformation.RuntimeIdentifier, "native", "libSDL2-2.0.so.0");
            return NativeLibrary.Load(File.Exists(own) ? own : "libSDL2-2.0.so.0");
        });
    }

    [System.Runtime.CompilerServices.ModuleInitializer]
    internal static void UsePrivateDataFolder()
    {
        Directory.CreateDirectory(DataFolder);
        Environment.SetEnvironmentVariable("GAME_TEST_DATA", DataFolder);
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", DataFolder);
    }

    /// <summary>The user's data folder the storage stand-in writes under, private to the tests.</summary>
    public static readonly string DataFolder = Environment.GetEnvironmentVariable("GAME_TEST_DATA")
        ?? Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);

    static bool inChild;

    /// <summary>
    /// Each game runs in a process of its own, as a user starts it: MonoGame does not run a second
    /// game in one process. In the test runner this runs the calling test in a child process and
    /// returns true; in that child it returns false and the test goes on.
    /// </summary>
    public static bool InChild(object test, [System.Runtime.CompilerServices.CallerMemberName] string method = "")
    {
        if (inChild) return false;
        Child(test, method);
        return true;
    }

    /// <summary>Runs one method of a test class in a child process and fails with its output.</summary>
    public static void Child(object test, string method)
    {
        ProcessStartInfo start = new ProcessStartInfo("dotnet") { RedirectStandardError = true, RedirectStandardOutput = true };
        start.ArgumentList.Add(typeof(GameDriver).Assembly.Location);
        start.ArgumentList.Add(test.GetType().Name + "." + method);
        using Process child = Process.Start(start);
        child.OutputDataReceived += (s, e) => { };
        child.BeginOutputReadLine();
        string errors = child.StandardError.ReadToEnd();
        child.WaitForExit();
        Xunit.Assert.True(child.ExitCode == 0, method + " failed:\n" + errors);
    }

    /// <summary>The child process: runs the named test method.</summary>
    static int Main(string[] args)
    {
        inChild = true;
        string[] name = args[0].Split('.');
        Type type = typeof(GameDriver).Assembly.GetType(name[0]);
        try
        {
            type.GetMethod(name[1]).Invoke(Activator.CreateInstance(type), null);
            return 0;
        }
        catch (TargetInvocationException e)
        {
            Console.Error.WriteLine(e.InnerException);
            return 1;
        }
    }

    public static string SaveFile(string name)
    {
        return Path.Combine(DataFolder, "Chiebura", name);
    }

    [DllImport("SDL2")] static extern int SDL_JoystickAttachVirtual(int type, int naxes, int nbuttons, int nhats);
    [DllImport("SDL2")] static extern IntPtr SDL_JoystickOpen(int index);
    [DllImport("SDL2")] static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);

    public static void Set(int button, bool down)
    {
        SDL_JoystickSetVirtualButton(pad, button, (byte)(down ? 1 : 0));
    }

    /// <summary>Holds each button in turn for one frame and releases it for one frame.</summary>
    public static IEnumerable<int> Tap(params int[] buttons)
    {
        foreach (int button in buttons)
        {
            Set(button, true);
            yield return 1;
            Set(button, false);
            yield return 1;
        }
    }

    /// <summary>Selects the storage device in the container the game names, as its start does.</summary>
    public static void SelectStorage()
    {
        StorageHelper.SetContainerName("Chiebura");
        StorageHelper.CreateDeviceTask().Update();
    }

    /// <summary>Runs frames until the condition holds, failing after the given count.</summary>
    public static IEnumerable<int> Until(Func<bool> condition, int frames = 1200)
    {
        for (int i = 0; !condition(); i++)
        {
            if (i >= frames) throw new TimeoutException("condition not reached in " + frames + " frames");
            yield return 1;
        }
    }

    /// <summary>
    /// Starts the game, attaches the pad and steps the script once a frame after the game's own
    /// update; the game ends when the script does, or by itself. Returns whether it exited by itself.
    /// </summary>
    public static bool Run(IEnumerable<int> script)
    {
        using (MainGame game = new MainGame())
        {
            game.IsFixedTimeStep = false;
            pad = SDL_JoystickOpen(SDL_JoystickAttachVirtual(1, 6, 15, 0));
            Script runner = new Script(game, script.GetEnumerator());
            game.Components.Add(runner);
            game.Run();
            if (runner.Error != null) throw new Exception("script failed", runner.Error);
            return !runner.Finished;
        }
    }

    /// <summary>Skips the intro panels with A and waits for the title menu.</summary>
    public static IEnumerable<int> ToTitleMenu()
    {
        foreach (int f in Until(() => StateMachine.GetCurrent() is IntroScene)) yield return f;
        yield return 10;
        foreach (int f in Tap(A)) yield return f;
        foreach (int f in Until(AtTitleMenu)) yield return f;
        // The menu's pads take their first poll as the resting state.
        yield return 5;
    }

    public static MainMenu TitleMenu()
    {
        return Field<MainMenu>(StateMachine.GetCurrent(), "mainMenu");
    }

    /// <summary>The first child of a behaviour list, such as the menu stack.</summary>
    public static Behavior First(LinkedEntityList list)
    {
        return Field<Behavior>(list, "first");
    }

    /// <summary>Every live actor of a type, over all layers.</summary>
    public static List<T> Actors<T>() where T : Actor
    {
        List<T> found = new List<T>();
        for (int layer = 0; layer < 32; layer++)
            for (Actor actor = Actor.FirstInLayer(layer); actor != null; actor = actor.Next())
                if (actor is T match) found.Add(match);
        return found;
    }

    /// <summary>The names of the sound cues started and still playing.</summary>
    public static List<string> PlayingCues()
    {
        FieldInfo cues = typeof(SoundManager).GetField("cues", BindingFlags.NonPublic | BindingFlags.Static);
        return ((List<Microsoft.Xna.Framework.Audio.Cue>)cues.GetValue(null)).ConvertAll(cue => cue.Name);
    }

    /// <summary>The title menu is current: TitleScene with its MainMenu.</summary>
    public static bool AtTitleMenu()
    {
        return StateMachine.GetCurrent() is TitleScene && GameHost.menuActive;
    }

    public static T Field<T>(object owner, string name)
    {
        return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
    }

    class Script : GameComponent
    {
        readonly IEnumerator<int> steps;
        int wait;
        public Exception Error;
        public bool Finished;

        public Script(Microsoft.Xna.Framework.Game game, IEnumerator<int> steps) : base(game) { this.steps = steps; }

        public override void Update(GameTime gameTime)
        {
            if (Finished || --wait > 0) return;
            try
            {
                Finished = !steps.MoveNext();
                wait = Finished ? 0 : steps.Current;
            }
            catch (Exception e)
            {
                Error = e;
                Finished = true;
            }
            if (Finished) Game.Exit();
        }
    }
}
