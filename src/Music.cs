/*
 * Static music player built on XACT. Initialize creates the engine, a streaming music bank and,
 * through SoundManager, the effect banks; Shutdown tears down the effects before the engine.
 * Update must run every frame: it advances any fade, applies volume times volumeScale to the Music
 * category, updates the engine and lets SoundManager play queued effects. Only one music cue is
 * held at a time, and Play replaces it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
class Music
{
    public static AudioEngine Engine = null;
    private static WaveBank waveBank = null;
    public static SoundBank Bank = null;
    private static AudioCategory category;
    private static float volume = 1f;
    /// <summary>
    /// Multiplied into the category volume in Update, separately from the fade level.
    /// </summary>
    private static float volumeScale = 1f;
    private static Music.FadeState fade;
    private static Cue cue = null;
    private struct FadeState
    {
        public int Elapsed;
        public int Duration;
        public float StartVolume;
        public float EndVolume;
    }

    public static void Initialize()
    {
        Music.Engine = new AudioEngine("Content\\Audio\\sound.xgs");
        Music.Bank = new SoundBank(Music.Engine, "Content\\Audio\\Stream.xsb");
        // Streaming wave bank constructor with offset 0 and packet size 64.
        Music.waveBank = new WaveBank(Music.Engine, "Content\\Audio\\Stream.xwb", 0, 64);
        Music.category = Music.Engine.GetCategory("Music");
        Music.category.SetVolume(Music.volume);
        Music.fade.Duration = 0;
        Music.volume = 1f;
        // Must follow engine creation, since SoundManager builds its banks on GetEngine().
        SoundManager.Initialize();
        Music.Engine.Update();
    }
    public static void Shutdown()
    {
        Music.Stop();
        SoundManager.Shutdown();
        // The streaming wave bank is left as it is: it holds no loaded waves, and MonoGame's Dispose
        // of a streaming bank throws.
        Music.Bank.Dispose();
        Music.Engine.Dispose();
        Music.Engine = null;
        Music.Bank = null;
        Music.waveBank = null;
    }
    public static AudioEngine GetEngine()
    {
        return Music.Engine;
    }
    public static float VolumeScale
    {
        get
        {
            return Music.volumeScale;
        }
        set
        {
            Music.volumeScale = value;
        }
    }
    public static void Update()
    {
        if (Music.fade.Duration != 0)
        {
            if (++Music.fade.Elapsed >= Music.fade.Duration)
            {
                Music.volume = Music.fade.EndVolume;
                Music.fade.Duration = 0;
            }
            else
            {
                // Linear interpolation: with Duration 30 and Elapsed 15, volume is 1 + (0 - 1) *
                // 15/30 = 0.5.
                Music.volume = Music.fade.StartVolume + (Music.fade.EndVolume - Music.fade.StartVolume) * (float)Music.fade.Elapsed / (float)Music.fade.Duration;
            }
        }
        Music.category.SetVolume(Music.volume * Music.volumeScale);
        Music.Engine.Update();
        SoundManager.Flush();
    }
    public static void Play(string cueName, bool loop)
    {
        if (Music.cue != null && Music.cue.IsPlaying)
        {
            Music.cue.Stop(AudioStopOptions.Immediate);
        }
        Music.cue = Music.Bank.GetCue(cueName);
        Music.cue.Play();
        // A new cue cancels any fade and restarts at full volume.
        Music.volume = 1f;
        Music.fade.Duration = 0;
    }
    public static void Stop()
    {
        if (Music.cue != null && Music.cue.IsPlaying)
        {
            Music.cue.Stop(AudioStopOptions.Immediate);
        }
    }
    public static bool IsPlaying()
    {
        return Music.cue != null && Music.cue.IsPlaying;
    }
    public static void Pause()
    {
        if (Music.cue != null && Music.cue.IsPlaying)
        {
            Music.cue.Pause();
        }
    }
    public static void Resume()
    {
        if (Music.cue != null && Music.cue.IsPaused)
        {
            Music.cue.Resume();
        }
    }
    public static void StartFade(int milliseconds)
    {
        Music.fade.Elapsed = 0;
        // Milliseconds become frames at 60 per second, so 500 ms gives 30 frames. Anything below
        // 17 ms rounds down to 0, which Update treats as no fade.
        Music.fade.Duration = milliseconds * 60 / 1000;
        Music.fade.StartVolume = 1f;
        Music.fade.EndVolume = 0f;
    }
}
