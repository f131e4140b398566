/*
 * Runs a play session in two phases. Each Update steps all actors, replaying recorded input only
 * in a demo. It also keeps the side belts and signs scrolling, drops rows of Petal or Ship actors
 * as scroll accumulates, and drives enemy waves and the boss cycle through spawnStep. Music
 * changes with depth. When the session stops playing, the ranking phase inserts the score, spells
 * the banner and lists the table, then returns to state 0, saving when allowed.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

/// <summary>
/// Game scene that runs a round (Phase.Round), then the ranking reveal after the run ends
/// (Phase.Ranking).
/// </summary>
internal class GameplayScreen : SceneBase2
{
	private CompositePad pad;

	protected Phase phase;

	protected Phase lastPhase;

	protected int phaseTime;

	protected int stepCounter;

	/// <summary>
	/// Accumulators for the column 0 belt, the column 1 belt and the signs; each spawns on reaching
	/// its period and keeps the remainder.
	/// </summary>
	protected float[] spawnTimers;

	/// <summary>
	/// Column 0 cycles CE_BELT0..+3, column 1 cycles CE_BELT0+8..+15.
	/// </summary>
	protected Ids.CellKind[] spawnCells;

	protected float scrollTimer;

	protected int spawnStep;

	protected int waveCounter;

	/// <summary>
	/// Boss-cycle countdown shared with SpawnWall: during a boss it runs down from 1800, and ships
	/// join walls only after it goes negative.
	/// </summary>
	protected int cooldown;

	protected int scriptStep;

	protected int messageTimer;

	protected int revealedRows;

	protected int revealedEntries;

	/// <summary>
	/// Score-table slot of this run, or -1 when none was taken; drives the blinking row, the jingle
	/// and saving.
	/// </summary>
	protected int highlightIndex;

	protected int blinkTick;

	private readonly string[] rankLetters;

	public GameplayScreen()
	{
		rankLetters = new string[8] { "G", "A", "M", "E", "O", "V", "E", "R" };
		pad = new CompositePad();
		phase = Phase.Round;
		// Starts different from phase so the first Update sees a change and zeroes phaseTime.
		lastPhase = Phase.Finished;
		phaseTime = 0;
		stepCounter = 0;
		spawnTimers = new float[3];
		spawnTimers[0] = 0f;
		spawnTimers[1] = 0f;
		// 128 makes the first sign pair spawn on the first tick.
		spawnTimers[2] = 128f;
		spawnCells = new Ids.CellKind[2];
		spawnCells[0] = Ids.CellKind.CE_BELT0;
		spawnCells[1] = Ids.CellKind.CE_BELT0 + 8;
		scrollTimer = 0f;
		spawnStep = 0;
		waveCounter = 0;
		cooldown = 0;
		scriptStep = 0;
		messageTimer = 0;
		revealedRows = 0;
		revealedEntries = 0;
		highlightIndex = -1;
		_ = new PlayerShip();
		ECvec a = default(ECvec);
		VecMath.Set(out a, 320f, 430f, 0f);
		_ = new Tracker(a);
		SpawnWall(0, 296f);
		SpawnWall(1, 392f);
		SpawnWall(2, 488f);
		float y = 544f;
		Ids.CellKind cell = Ids.CellKind.CE_BELT0 + 3;
		// Pre-fills column 0 with five tiles 128 apart from y 544 down; cells run backwards so the
		// next tile ScrollBackground adds (CE_BELT0) follows +3 in the cycle.
		for (int i = 0; i < 5; i++)
		{
			_ = new FadingSprite(cell, 96f, y, 0.125f, 2f, 1f, 0f, 1);
			_ = new FadingSprite(cell + 4, 544f, y, 0.125f, 2f, 1f, 0f, 1);
			y -= 128f;
			cell--;
			if (cell < Ids.CellKind.CE_BELT0)
			{
				cell = Ids.CellKind.CE_BELT0 + 3;
			}
		}
		y = 512f;
		cell = Ids.CellKind.CE_BELT0 + 15;
		// Same for column 1: nine tiles 64 apart, cells counting down from +15 and wrapping at +8.
		for (int j = 0; j < 9; j++)
		{
			_ = new FadingSprite(cell, 32f, y, 0.25f, 2f, 1f, 0f, 2);
			_ = new FadingSprite(cell + 8, 608f, y, 0.25f, 2f, 1f, 0f, 2);
			y -= 64f;
			cell--;
			if (cell < Ids.CellKind.CE_BELT0 + 8)
			{
				cell = Ids.CellKind.CE_BELT0 + 15;
			}
		}
		// Pause is allowed while a live round runs, not in a demo; the ranking turns it off.
		GameHost.pauseEnabled = !SessionLocator.Current().IsDemo;
	}

	public override void Shutdown()
	{
		// Pause is switched off so it does not carry into the next scene.
		pad.Destroy();
		GameHost.pauseEnabled = false;
		base.Shutdown();
	}

	~GameplayScreen()
	{
	}

	public override void Update()
	{
		if (SessionLocator.Current().IsDemo)
		{
			// Playback is on only around UpdateAll, so only actor updates see recorded input; it
			// is switched off again every tick.
			InputRecorder.GetInstance().SetPlayback(true);
		}
		UpdateAll();
		InputRecorder.GetInstance().SetPlayback(false);
		ScrollBackground();
		UpdateWalls();
		if (SessionLocator.Current().GetDepth() >= 1)
		{
			UpdateSpawns();
		}
		UpdateMusic();
		SessionLocator.Current().UpdateDepth();
		SessionLocator.Current().TickSoundCooldown();
		// Resets phaseTime on the first tick of a new phase; UpdateRanking treats phaseTime 0 as
		// entry.
		if (phase != lastPhase)
		{
			lastPhase = phase;
			phaseTime = 0;
		}
		switch (phase)
		{
		case Phase.Round:
			// In a demo, holding button mask 272 leaves for state 1.
			if (SessionLocator.Current().IsDemo && pad.IsHeld(272u))
			{
				Music.Stop();
				SoundManager.Request(SoundManager.SoundEffect.CE_CAPTURE);
				StateMachine.RequestState(1);
			}
			// The new phase takes effect next Update, which zeroes phaseTime before UpdateRanking
			// runs its entry step.
			if (!SessionLocator.Current().IsPlaying)
			{
				phase = Phase.Ranking;
				GameHost.pauseEnabled = false;
			}
			break;
		case Phase.Ranking:
			UpdateRanking();
			break;
		}
	}

	public override void LateUpdate()
	{
		LateUpdateAll();
	}

	public override void HitTest()
	{
		RunPhases();
	}

	public override void Draw()
	{
		CellSprites.DrawCell(Ids.CellKind.CE_BG, 320f, 240f, 2f, Color.White);
		Actor.DrawLayer(1);
		Actor.DrawLayer(2);
		CellSprites.PrepareFrame();
		CellSprites.ResetFrame();
		Actor.DrawLayer(3);
		CellSprites.PrepareFrame();
		CellSprites.ResetFrame();
		Actor.DrawLayer(4);
		Actor.DrawLayer(5);
		Actor.DrawLayer(6);
		Actor.DrawLayer(7);
		Actor.DrawLayer(8);
		Actor.DrawLayer(9);
		Actor.DrawLayer(10);
		Actor.DrawLayer(11);
		Actor.DrawLayer(12);
		Actor.DrawLayer(13);
		for (int i = 32; i <= 608; i += 64)
		{
			CellSprites.DrawCell(Ids.CellKind.CE_ROCK0, i, 464f, 2f, Color.White);
		}
		CellSprites.PrepareFrame();
		CellSprites.ResetFrame();
		DebugText.SetColor(Color.White);
		DebugText.SetScale(2);
		DebugText.SetCursor(1, 0);
		DebugText.Write("EX:" + TextRenderer.FormatNumber(SessionLocator.Current().GetExp(), 4, '0'));
		DebugText.SetCursor(8, 0);
		DebugText.Write("/" + TextRenderer.FormatNumber(SessionLocator.Current().GetNextExp(), 4, '0'));
		DebugText.SetCursor(1, 1);
		DebugText.Write("LIFE:");
		int x = 6;
		int y = 1;
		for (int j = 0; j < SessionLocator.Current().Life; j++)
		{
			DebugText.SetCursor(x, y);
			DebugText.Write("#");
			x++;
			// Marks wrap after five per row (x 6..10), so Life 7 draws five on row 1 and two on
			// row 2.
			if (x > 10)
			{
				x = 6;
				y++;
			}
		}
		DebugText.SetCursor(16, 0);
		DebugText.Write("SC:" + TextRenderer.FormatNumber((int)SessionLocator.Current().GetScore(), 8, '0'));
		DebugText.SetCursor(30, 0);
		DebugText.Write("DEP:" + TextRenderer.FormatNumber(SessionLocator.Current().GetDepth(), 4, ' ') + "m");
		if (phase == Phase.Ranking)
		{
			DebugText.SetScale(3);
			for (int k = 0; k < revealedRows; k++)
			{
				DebugText.SetCursor(6 + k * 2, 4);
				DebugText.Write(rankLetters[k]);
			}
			DebugText.SetScale(2);
			for (int l = 0; l < revealedEntries; l++)
			{
				SessionLocator.Current().ScoreTable.GetRecord(l, out uint eScore, out int nDeep);
				// The new entry blinks: (blinkTick >> 2 & 1) is set on ticks 4-7 of every 8.
				if (l == highlightIndex && (blinkTick >> 2 & 1) != 0)
				{
					DebugText.SetColor(new Color(96, 255, 128, 255));
				}
				// Slots 0-9 fill the left column from row 10; slot 10 onward restarts at row 10 in
				// the right column.
				if (l < 10)
				{
					DebugText.SetCursor(2, 10 + l * 2);
					DebugText.Write(TextRenderer.FormatNumber(l + 1, 2, ' '));
					DebugText.SetCursor(5, 10 + l * 2);
					DebugText.Write(TextRenderer.FormatNumber((int)eScore, 8, '0'));
					DebugText.SetCursor(13, 10 + l * 2);
					DebugText.Write(TextRenderer.FormatNumber(nDeep, 4, ' ') + "m");
				}
				else
				{
					DebugText.SetCursor(22, 10 + (l - 10) * 2);
					DebugText.Write(TextRenderer.FormatNumber(l + 1, 2, ' '));
					DebugText.SetCursor(25, 10 + (l - 10) * 2);
					DebugText.Write(TextRenderer.FormatNumber((int)eScore, 8, '0'));
					DebugText.SetCursor(33, 10 + (l - 10) * 2);
					DebugText.Write(TextRenderer.FormatNumber(nDeep, 4, ' ') + "m");
				}
				DebugText.SetColor(Color.White);
			}
		}
		CellSprites.PrepareFrame();
		CellSprites.ResetFrame();
	}

	private void ScrollBackground()
	{
		// Column 0 gains 0.125 per tick and spawns every 1024 ticks; column 1 gains 0.25 toward
		// 64, every 256 ticks; signs come every 128 ticks.
		spawnTimers[0] += 0.125f;
		if (spawnTimers[0] >= 128f)
		{
			_ = new FadingSprite(spawnCells[0], 96f, 544f, 0.125f, 2f, 1f, 0f, 1);
			_ = new FadingSprite(spawnCells[0] + 4, 544f, 544f, 0.125f, 2f, 1f, 0f, 1);
			spawnTimers[0] -= 128f;
			spawnCells[0]++;
			if (spawnCells[0] > Ids.CellKind.CE_BELT0 + 3)
			{
				spawnCells[0] = Ids.CellKind.CE_BELT0;
			}
		}
		spawnTimers[1] += 0.25f;
		if (spawnTimers[1] >= 64f)
		{
			_ = new FadingSprite(spawnCells[1], 32f, 512f, 0.25f, 2f, 1f, 0f, 2);
			_ = new FadingSprite(spawnCells[1] + 8, 608f, 512f, 0.25f, 2f, 1f, 0f, 2);
			spawnTimers[1] -= 64f;
			spawnCells[1]++;
			if (spawnCells[1] > Ids.CellKind.CE_BELT0 + 15)
			{
				spawnCells[1] = Ids.CellKind.CE_BELT0 + 8;
			}
		}
		spawnTimers[2] += 1f;
		if (spawnTimers[2] >= 128f)
		{
			float fX = (float)Math.Floor(VecMath.RandomSignedScaled(320f));
			_ = new FadingSprite(Ids.CellKind.CE_SIGN, fX, 672f, 1f, 4f, 0.75f, 1f / 512f, 12);
			_ = new FadingSprite(Ids.CellKind.CE_SIGN, fX + 640f, 672f, 1f, 4f, 0.75f, 1f / 512f, 12);
			spawnTimers[2] -= 128f;
		}
	}

	private void UpdateWalls()
	{
		scrollTimer += SessionLocator.Current().GetScrollSpeed();
		// A wall comes each time accumulated scroll speed passes 96; the timer resets to 0,
		// dropping any excess.
		if (scrollTimer > 96f)
		{
			// Only patterns 0-2 spawn anything; SpawnWall returns at once for any other value.
			SpawnWall(VecMath.RandomInt(0, 3), 488f);
			scrollTimer = 0f;
		}
	}

	private void SpawnWall(int pattern, float y)
	{
		ECvec position;
		float shipChance = 0f;
		// Below depth 10, walls hold only Petals. With no boss, ship chance is depth/400 capped at
		// 0.2, so depth 40 gives 0.1. With a boss present it applies only once cooldown is
		// negative: depth/500 capped at 0.1.
		if (SessionLocator.Current().GetDepth() >= 10)
		{
			if (SessionLocator.Current().BossCount == 0)
			{
				shipChance = VecMath.Min(SessionLocator.Current().GetDepth() / 400f, 0.2f);
			}
			else if (cooldown < 0)
			{
				shipChance = VecMath.Min(SessionLocator.Current().GetDepth() / 500f, 0.1f);
			}
		}
		int first;
		int last;
		int step;
		switch (pattern)
		{
		// Pattern 0 places five actors at x 120-520 every 100; pattern 1 three at 120, 320 and
		// 520; pattern 2 two at 220 and 420.
		case 0:
			first = 120;
			last = 520;
			step = 100;
			break;
		case 1:
			first = 120;
			last = 520;
			step = 200;
			break;
		case 2:
			first = 220;
			last = 420;
			step = 200;
			break;
		default:
			return;
		}
		for (int x = first; x <= last; x += step)
		{
			VecMath.Set(out position, x, y, 0f);
			if (VecMath.Random01() < shipChance)
			{
				_ = new Ship(ref position);
			}
			else
			{
				_ = new Petal(position);
			}
		}
	}

	private void UpdateSpawns()
	{
		int limit;
		int pattern;
		// Step 0 waits until EnemyCount is at most 1 + depth/32 (capped at 8); step 1 starts a
		// Spawner once none is active; step 2 counts the wave when it ends.
		switch (spawnStep)
		{
		case 0:
			limit = 1 + SessionLocator.Current().GetDepth() / 32;
			if (limit > 8)
			{
				limit = 8;
			}
			if (SessionLocator.Current().EnemyCount <= limit)
			{
				spawnStep++;
			}
			break;
		case 1:
			if (SessionLocator.Current().SpawnerCount == 0)
			{
				// Pattern bound is 1 + depth/8, capped at 3, so more patterns open up with depth.
				limit = 1 + SessionLocator.Current().GetDepth() / 8;
				limit = limit > 3 ? 3 : limit;
				pattern = VecMath.RandomInt(0, limit);
				// Spawn count is 3 + depth/24 capped at 12, halved for pattern 2: depth 48 gives
				// 5, or 2 for pattern 2.
				limit = 3 + SessionLocator.Current().GetDepth() / 24;
				if (limit > 12)
				{
					limit = 12;
				}
				if (pattern == 2)
				{
					limit /= 2;
				}
				_ = new Spawner((Spawner.SpawnPattern)pattern, limit);
				spawnStep++;
			}
			break;
		case 2:
			if (SessionLocator.Current().SpawnerCount == 0)
			{
				waveCounter++;
				// After eight waves, a 300-tick pause leads to the boss in step 5.
				if (waveCounter < 8)
				{
					spawnStep = 0;
				}
				else
				{
					cooldown = 300;
					waveCounter = 0;
					spawnStep = 5;
				}
			}
			break;
		case 5:
			if (--cooldown <= 0)
			{
				_ = new Boss();
				cooldown = 1800;
				spawnStep++;
			}
			break;
		case 6:
			cooldown--;
			if (SessionLocator.Current().BossCount <= 0)
			{
				// Boss gone: 240 quiet ticks, then waves resume at step 0.
				cooldown = 240;
				spawnStep++;
			}
			break;
		case 7:
			if (--cooldown <= 0)
			{
				spawnStep = 0;
			}
			break;
		}
	}

	private void UpdateMusic()
	{
		// Step 0 loops the first track; at depth 100 the music fades and 180 ticks later the
		// second track loops; step 3 does nothing further.
		switch (scriptStep)
		{
		case 0:
			Music.Play("c70_1", true);
			scriptStep++;
			break;
		case 1:
			if (SessionLocator.Current().GetDepth() >= 100)
			{
				Music.StartFade(2500);
				messageTimer = 180;
				scriptStep++;
			}
			break;
		case 2:
			if (--messageTimer <= 0)
			{
				Music.Play("c70_2", true);
				scriptStep++;
			}
			break;
		}
	}

	private void UpdateRanking()
	{
		if (phaseTime == 0)
		{
			// Entry step, run once: finishes the session, inserts the score unless in a demo, and
			// plays c70_4 only for a top-ten slot (0-9), c70_3 otherwise.
			SessionLocator.Current().Finish();
			if (!SessionLocator.Current().IsDemo)
			{
				highlightIndex = SessionLocator.Current().ScoreTable.Insert(SessionLocator.Current().GetScore(), SessionLocator.Current().GetDepth());
			}
			Music.Stop();
			if (highlightIndex == -1)
			{
				Music.Play("c70_3", false);
			}
			else if (highlightIndex < 10)
			{
				Music.Play("c70_4", false);
			}
			else
			{
				Music.Play("c70_3", false);
			}
			stepCounter = 0;
			// From here on phaseTime is a sub-step number 1-4, not a tick count; stepCounter does
			// the timing.
			phaseTime++;
		}
		switch (phaseTime)
		{
		case 1:
			// One banner letter every 12 ticks until all eight show, 96 ticks in all.
			if (++stepCounter >= 12)
			{
				SoundManager.Request(SoundManager.SoundEffect.CE_RANK);
				stepCounter = 0;
				revealedRows++;
				if (revealedRows >= 8)
				{
					phaseTime++;
				}
			}
			break;
		case 2:
			if (++stepCounter >= 16)
			{
				stepCounter = 0;
				blinkTick = 0;
				phaseTime++;
			}
			break;
		case 3:
			blinkTick++;
			// One table row every 2 ticks until GetCount rows show.
			if (++stepCounter >= 2)
			{
				stepCounter = 0;
				revealedEntries++;
				if (revealedEntries >= SessionLocator.Current().ScoreTable.GetCount())
				{
					phaseTime++;
				}
			}
			break;
		case 4:
			blinkTick++;
			// blinkTick keeps counting from the listing step, so the 360-tick timeout includes
			// that time.
			if ((InputHelper.GetPressedButtons() & InputHelper.ButtonA) != 0u || blinkTick >= 360)
			{
				SoundManager.Request(SoundManager.SoundEffect.CE_CAPTURE);
				StateMachine.RequestState(0);
				// Saving needs a non-trial, non-demo run that took a slot and a ready storage
				// device; Save runs on a thread grouped with Countdown(60), then the SAVING
				// indicator's fade is reset.
				if (!TrialMode.IsTrial() && !SessionLocator.Current().IsDemo && highlightIndex != -1 && StorageHelper.DeviceSelected && StorageHelper.IsDeviceReady())
				{
					Sequence sequence = new Sequence(true);
					LoadingIndicator indicator = new LoadingIndicator("SAVING", 36, 26);
					GameRoot.Current.HudPanel.Add(indicator, sequence);
					sequence.Add(new Group(true).Add(new DelegateThreadTask(SessionLocator.Current().ScoreTable.Save), new Countdown(60))).Add(new DelegateTask(indicator.ResetFade));
				}
			}
			break;
		}
	}

	public enum Phase
	{
		Round = 0,
		Ranking = 1,
		Finished = 2
	}
}
