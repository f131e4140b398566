using System;
using System.Collections.Generic;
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
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", DataFolder);
    }

    /// <summary>The user's data folder the storage stand-in writes under, private to the tests.</summary>
    public static readonly string DataFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);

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

    /// <summary>Holds a button for one frame and releases it for one frame.</summary>
    public static IEnumerable<int> Tap(int button)
    {
        Set(button, true);
        yield return 1;
        Set(button, false);
        yield return 1;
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
