using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

internal class MusicPlayer : Behavior {
	/// <summary>
	/// Only this constructor sets category and volume; SetVolume, CreateTween and OnTick need them.
	/// </summary>
	public MusicPlayer(AudioManager manager, string name, string label) : this(manager, name) {
		category = audio.engine.GetCategory("Music");
		category.SetVolume(1f);
		volume = new FloatHolder(1f);
	}

	public MusicPlayer(AudioManager manager, string name) {
		audio = manager;
		cueName = name;
		cue = audio.soundBank.GetCue(name);
	}

	/// <summary>
	/// A cue that has been played, whether still playing or ended, is stopped and replaced with a
	/// fresh one, so Restart always starts from the beginning.
	/// </summary>
	public void Restart() {
		if (!cue.IsPrepared) {
			cue.Stop(AudioStopOptions.Immediate);
			cue = audio.soundBank.GetCue(cueName);
		}
		cue.Play();
	}

	public void SetVolume(float level) {
		category.SetVolume(level);
	}

	/// <summary>
	/// The tween starts from the current holder value, so a fade begun mid-fade continues without a
	/// jump.
	/// </summary>
	public Behavior CreateTween(float level, uint duration) {
		return new LinearFloatTween(volume, volume.Value, level, duration);
	}

	/// <summary>
	/// Pushes the tweened value to the category every tick, so it overrides any SetVolume call made
	/// in between.
	/// </summary>
	protected override void OnTick() {
		category.SetVolume(volume.Value);
	}

	private FloatHolder volume;
	private string cueName;
	private Cue cue;
	private AudioManager audio;
	private AudioCategory category;
}
