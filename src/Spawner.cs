/*
 * Emits a fixed number of enemies of one kind at timed intervals, then returns false from Update.
 * Dart and bolt patterns bring ground enemies in at y 416 from one randomly chosen side, 32 ticks
 * apart. The orb pattern places gunners at a random x around the centre every 128 ticks. The
 * spawner draws nothing and keeps the session's spawner count raised while it lives.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

internal class Spawner : Actor {
	public enum SpawnPattern {
		Dart,
		Bolt,
		Orb,
		Reserved,
	};

	/// <summary>
	/// Counts live spawners in session field SpawnerCount; Remove undoes the count, so every spawner must be
	/// removed.
	/// </summary>
	public Spawner(SpawnPattern pattern, int total) : base(0) {
		SessionLocator.Current().SpawnerCount++;
		Pattern = pattern;
		// Side 0 spawns off the left edge at x -16 and side 1 off the right edge at x 656. The
		// side is chosen once, so every enemy from this spawner enters from the same side.
		Side = VecMath.RandomSigned() > 0f ? 0 : 1;
		Phase = 0;
		// With Timer at 0, --Timer gives -1, so the first enemy spawns on the first Update.
		Timer = 0;
		Spawned = 0;
		Total = total;
		Active = true;
	}

	public override void Remove() {
		SessionLocator.Current().SpawnerCount--;
		base.Remove();
	}

	~Spawner() {
	}

	public override bool Update() {
		switch (Pattern) {
		case SpawnPattern.Dart:
			SpawnEnemy();
			break;
		case SpawnPattern.Bolt:
			SpawnWaveEnemy();
			break;
		case SpawnPattern.Orb:
			SpawnGunner();
			break;
		}
		// Reserved has no case, so a spawner with that pattern never spawns and stays active.
		return Active;
	}

	public override void Draw() {
	}

	public override void LateUpdate() {
	}

	private void SpawnEnemy() {
		switch (Phase) {
		case 0:
			if (--Timer <= 0) {
				ECvec position;
				float spawnX = Side == 0 ? -16f : 640f + 16f;
				VecMath.Set(out position, spawnX, 416f, 0f);
				new Enemy(position);
				Timer = 32;
				Spawned++;
				// A total of 0 or less still spawns one enemy before this check stops the spawner.
				if (Spawned >= Total) {
					Active = false;
				}
			}
			break;
		}
	}

	private void SpawnWaveEnemy() {
		switch (Phase) {
		case 0:
			if (--Timer <= 0) {
				ECvec position;
				float spawnX = Side == 0 ? -16f : 640f + 16f;
				VecMath.Set(out position, spawnX, 416f, 0f);
				new WaveEnemy(ref position);
				Timer = 32;
				Spawned++;
				if (Spawned >= Total) {
					Active = false;
				}
			}
			break;
		}
	}

	private void SpawnGunner() {
		switch (Phase) {
		case 0:
			if (--Timer <= 0) {
				// The x is 320 offset by a random amount scaled by 240. Phase never changes, so
				// only case 0 ever runs.
				new Gunner(320f + VecMath.RandomSignedScaled(240f));
				Timer = 128;
				Spawned++;
				if (Spawned >= Total) {
					Active = false;
				}
			}
			break;
		}
	}

	protected SpawnPattern Pattern;
	protected int Side;
	protected int Phase;
	protected int Timer;
	protected int Spawned;
	protected int Total;
	protected bool Active;
}
