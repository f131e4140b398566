/*
 * Acts as the top scene around one root behavior. The constructor activates the child but keeps it
 * disabled, then adds phase tasks that create the storage device, load the score table and
 * settings, enable the child and set it idle. Each frame it pauses or resumes music and sounds
 * when the guide opens or the host window loses focus, and it updates the child only while the
 * game can run. A static reference to the live instance is set on construction and cleared on
 * destroy.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

internal class GameRoot : SceneBase {
	public GameRoot(Behavior root, Microsoft.Xna.Framework.Game host) {
		SignedInGamer.SignedIn += OnSignedIn;
		SignedInGamer.SignedOut += OnSignedOut;

		active = Guide.IsVisible;

		current = this;
		child = root;
		game = host;
		child.SetActive();
		// The child stays disabled until the Enable task, which is added after the storage tasks.
		child.Disable();

		GetPhaseTasks().Add(StorageHelper.CreateDeviceTask());
		
		GetPhaseTasks().Add(new DelegateThreadTask(InitializeStorage));
		GetPhaseTasks().Add(new DelegateThreadTask(child.Enable));
		GetPhaseTasks().Add(new DelegateThreadTask(child.SetIdle));
		
		hud = new Group();
		GetSceneObjects().Add(hud);
	}

	protected override void OnDestroy() {
		current = null;
		child.Destroy();
		base.OnDestroy();
	}

	public static GameRoot Current {
		get { return current; }
	}

	public Group HudPanel {
		get { return hud; }
	}

	private void InitializeStorage() {
		SessionLocator.Current().ScoreTable.Load();
		Settings.Load(false);
	}

	protected override void OnApply() {
		child.Apply();
		base.OnApply();
	}

	private void OnSignedIn(object sender, SignedInEventArgs e) {
		// Each player index owns one bit of the mask, so index 2 sets the bit with value 4 and the
		// sign-out handler clears it again.
		signedInMask |= 1 << (int)e.Gamer.PlayerIndex;
	}

	private void OnSignedOut(object sender, SignedOutEventArgs e) {
		signedInMask &= ~(1 << (int)e.Gamer.PlayerIndex);
	}

	protected override void Setup() {
		bool canRun = CanRun();
		// Audio is paused or resumed only when the run state changes, not on every frame.
		if (active != canRun) {
			if (canRun) {
				Music.Resume();
				SoundManager.ResumeAll();
			} else {
				Music.Pause();
				SoundManager.PauseAll();
			}
		}
		active = canRun;

		if (active) {
			child.Update();
		}
	}

	private bool CanRun() {
		return !Guide.IsVisible && game.IsActive;
	}

	private bool IsTrialMode {
		get { return Guide.IsTrialMode; }
	}

	private Behavior child;
	private Microsoft.Xna.Framework.Game game;
	private Group hud;
	private int signedInMask;
	private bool active;
	private static GameRoot current;
}
