/*
 * Queues sound effects and plays them once per frame. Callers use Request to count an effect.
 * Flush, called from Music.Update, turns each nonzero count into at most two new cues from the
 * effect sound bank and keeps them in a list, which it then prunes of finished cues. Initialize
 * must run after Music has created the audio engine. StopAll, PauseAll and ResumeAll act on the
 * cues still in the list.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using System;
using System.Collections.Generic;
using System.Linq;
class SoundManager
{
    public enum SoundEffect
    {
        Start = 0,
        Bound = 1,
        Kick = 2,
        Shoot = 3,
        Fix = 4,
        Shot = 5,
        Damage = 6,
        Dead = 7,
        Hit = 8,
        Bomb = 9,
        BombLarge = 10,
        Pi = 11,
        OneUp = 12,
        Item = 13,
        GameOver = 14,
        Effect15 = 15,
        // Names the callers use, each on the cue it plays.
        Bounce = Bound,
        Boost = Kick,
        Launch = Shoot,
        CE_BITE = Fix,
        Explode = Dead,
        MIDDLE_BOSS_BREAK = Bomb,
        CE_BREAK = Bomb,
        BOSS_BREAK = BombLarge,
        Cursor = Pi,
        Decide = Start,
        CE_CAPTURE = Start,
        LevelMax = OneUp,
        CE_RANK = GameOver,
        Sample = Hit,
    }

    public static SoundBank Bank = null;
    private static WaveBank waveBank = null;
    private static AudioCategory category;
    private static Dictionary<SoundManager.SoundEffect, string> cueNames;
    private static List<Cue> cues;
    private static float volume = 1f;
    /// <summary>
    /// One counter for each effect value 0 to 14, indexed by the enum value. Aliases hit the same
    /// slot, so Request(Cursor) and Request(Pi) add to one count.
    /// </summary>
    private static int[] requests = new int[15];
    public static void Initialize()
    {
        SoundManager.Bank = new SoundBank(Music.GetEngine(), "Content\\Audio\\Sound Bank.xsb");
        SoundManager.waveBank = new WaveBank(Music.GetEngine(), "Content\\Audio\\Wave Bank.xwb");
        SoundManager.cues = new List<Cue>();
        SoundManager.category = Music.GetEngine().GetCategory("Default");
        SoundManager.category.SetVolume(SoundManager.volume);
        // Maps each effect value 0 to 14 to its cue name in the sound bank; Flush looks names up
        // here.
        Dictionary<SoundManager.SoundEffect, string> dictionary = new Dictionary<SoundManager.SoundEffect, string>();
        dictionary.Add(SoundManager.SoundEffect.Start, "SE_start");
        dictionary.Add(SoundManager.SoundEffect.Bound, "SE_bound");
        dictionary.Add(SoundManager.SoundEffect.Kick, "SE_kick");
        dictionary.Add(SoundManager.SoundEffect.Shoot, "SE_shoot");
        dictionary.Add(SoundManager.SoundEffect.Fix, "SE_fix");
        dictionary.Add(SoundManager.SoundEffect.Shot, "SE_shot");
        dictionary.Add(SoundManager.SoundEffect.Damage, "SE_damage");
        dictionary.Add(SoundManager.SoundEffect.Dead, "SE_dead");
        dictionary.Add(SoundManager.SoundEffect.Hit, "SE_hit");
        dictionary.Add(SoundManager.SoundEffect.Bomb, "SE_bomb");
        dictionary.Add(SoundManager.SoundEffect.BombLarge, "SE_bomb2");
        dictionary.Add(SoundManager.SoundEffect.Pi, "SE_pi");
        dictionary.Add(SoundManager.SoundEffect.OneUp, "SE_1up");
        dictionary.Add(SoundManager.SoundEffect.Item, "SE_item");
        dictionary.Add(SoundManager.SoundEffect.GameOver, "SE_gover");
        SoundManager.cueNames = dictionary;
    }
    /// <summary>
    /// Stops the effects before disposing the banks; Music disposes the audio engine itself.
    /// </summary>
    public static void Shutdown()
    {
        SoundManager.StopAll();
        SoundManager.Bank.Dispose();
        SoundManager.waveBank.Dispose();
        SoundManager.Bank = null;
        SoundManager.waveBank = null;
    }
    public static void SetVolume(float value)
    {
        SoundManager.volume = value;
        SoundManager.category.SetVolume(value);
    }
    public static float GetVolume()
    {
        return SoundManager.volume;
    }
    public static void Request(SoundManager.SoundEffect effect)
    {
        // Only counts the request; nothing plays until the next Flush.
        SoundManager.requests[(int)effect]++;
    }
    public static void StopAll()
    {
        for (int i = 0; i < SoundManager.cues.Count<Cue>(); i++)
        {
            if (SoundManager.cues[i].IsPlaying)
            {
                SoundManager.cues[i].Stop(AudioStopOptions.Immediate);
            }
        }
        // Clearing drops every cue from the list, stopped or not.
        SoundManager.cues.Clear();
    }
    public static void PauseAll()
    {
        for (int i = 0; i < SoundManager.cues.Count<Cue>(); i++)
        {
            if (SoundManager.cues[i].IsPlaying)
            {
                SoundManager.cues[i].Pause();
            }
        }
    }
    public static void ResumeAll()
    {
        for (int i = 0; i < SoundManager.cues.Count<Cue>(); i++)
        {
            if (SoundManager.cues[i].IsPlaying)
            {
                SoundManager.cues[i].Resume();
            }
        }
    }
    public static void Flush()
    {
        for (int i = 0; i < 15; i++)
        {
            int num = SoundManager.requests[i];
            // The slot is cleared before playing, so requests made afterwards start a new count.
            SoundManager.requests[i] = 0;
            // Caps each effect at two cues per flush: five Hit requests in one frame play two Hit
            // cues.
            if (num > 2)
            {
                num = 2;
            }
            for (int j = 0; j < num; j++)
            {
                Cue cue = SoundManager.Bank.GetCue(SoundManager.cueNames[(SoundManager.SoundEffect)i]);
                cue.Play();
                SoundManager.cues.Add(cue);
            }
        }
        for (int i = 0; i < SoundManager.cues.Count<Cue>(); i++)
        {
            // After RemoveAt, the next cue shifts into slot i, so i is stepped back to check it.
            if (!SoundManager.cues[i].IsPlaying)
            {
                SoundManager.cues.RemoveAt(i);
                i--;
            }
        }
    }
}
