/*
 * Loads the XACT engine, sound bank and streaming wave bank from fixed content paths, calls
 * engine.Update on every OnTick, and hands out a new MusicPlayer for each named cue.
 */
using Microsoft.Xna.Framework.Audio;

internal class AudioManager : Behavior
{
	public AudioEngine engine;

	private WaveBank waveBank;

	public SoundBank soundBank;

	public AudioManager()
	{
		engine = new AudioEngine("Content\\Audio\\sound.xgs");
		soundBank = new SoundBank(engine, "Content\\Audio\\Sound Bank.xsb");
		waveBank = new WaveBank(engine, "Content\\Audio\\Stream.xwb", 0, 64);
		engine.Update();
	}

	public MusicPlayer PlayCue(string cueName, string categoryName)
	{
		return new MusicPlayer(this, cueName, categoryName);
	}

	protected override void OnTick()
	{
		engine.Update();
	}
}
