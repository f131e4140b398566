//-----------------------------------------------------------------
/// オプション項目 vibration.
///
/// ←→方向で値を切り替えるクラスである。
class VibrationOption : MenuItem
{
	/// <summary>
	/// Display text for each value; arg.Value is used directly as the index into this array.
	/// </summary>
	private string[] str;
	private Box<int> arg;

	///
	/// コンストラクタ.
	///
	///
	/// <param name="t">メニュー内容.</param>
	/// <param name="arg">格納する参照アドレス.</param>
	/// <param name="x">座標x.</param>
	/// <param name="y">座標y.</param>
	/// <param name="texts">引数ごとのコンバート文字列.</param>
	public VibrationOption(string t, Box<int> arg, int x, int y, string[] texts) : base(t) {
		this.arg = arg;
		str = texts;
		// items[0] is the caption and items[1] the value text, placed 22 columns to the right.
		items.Add(new TileLabel(Label, x, y, Height));
		items.Add(new TileLabel(str[0], x + 22, y, Height));
		foreach (TileLabel l in items) {
			GetSceneObjects().Add(l);
		}
		// arg.Value must already be a valid index into texts when the object is built.
		items[1].Text = str[arg.Value];
	}

	/// <summary>
	/// SettingsMenu calls pad.Configure(0, 0, 0) while a non-selectable item has focus, and
	/// Configure(12, 15, 1) otherwise.
	/// </summary>
	public override bool IsSelectable {
		get { return false; }
	}

	public override int HandleInput(uint pushButton, uint triggerButton) {
		// Masking with 12 keeps only Left (4) and Right (8). Both held (12) or neither leaves the
		// value unchanged.
		switch (triggerButton & 12) {
		case 4:
			arg.Value -= 1;
			break;
		case 8:
			arg.Value += 1;
			break;
		}
		// The wrap bound is items.Count, which is 2 (caption and value), not str.Length. With two
		// texts, 1 + Right gives 2, which wraps to 0, and 0 + Left gives −1, which wraps to 1.
		if (arg.Value >= items.Count) {
			arg.Value = 0;
		}
		if (arg.Value < 0) {
			arg.Value = items.Count - 1;
		}
		items[1].Text = str[arg.Value];
		return 0;
	}
}

//-----------------------------------------------------------------
/// オプション項目 argInt クラス 基本.
///
/// ←方向に数値を減らし、→方向に数値を増やし、
///	int型の数値を弄るクラスである。
class NumericOption : MenuItem
{
	/// <summary>
	/// Inclusive bounds that HandleInput clamps to.
	/// </summary>
	private int int_min;
	private int int_max;

	///
	/// 引数内容.
	///
	protected Box<int> valueHolder;


	///
	/// コンストラクタ.
	///
	///
	/// <param name="t">メニュー内容.</param>
	/// <param name="arg">格納する参照アドレス.</param>
	/// <param name="x">座標x.</param>
	/// <param name="y">座標y.</param>
	/// <param name="min">引数での最小値.</param>
	/// <param name="max">引数での最大値.</param>
	public NumericOption(string t, Box<int> arg, int x, int y, int min, int max) : base(t) {
		valueHolder = arg;
		int_min = min;
		int_max = max;
		items.Add(new TileLabel(Label, x, y, Height));
		items.Add(new TileLabel(valueHolder.Value.ToString(), x + 22, y, Height));
		foreach (TileLabel l in items) {
			GetSceneObjects().Add(l);
		}
		// Replaces the plain ToString text set just above with TextFormat.PadLeft output.
		items[1].Text = TextFormat.PadLeft(valueHolder.Value.ToString(), 3, 3);
	}

	public override int HandleInput(uint pushButton, uint triggerButton) {
		switch (triggerButton & 12) {
		case 4:
			valueHolder.Value--;
			break;
		case 8:
			valueHolder.Value++;
			break;
		}
		// Out-of-range values are clamped, not wrapped, so SCREEN SIZE at 150 stays 150 when Right
		// is held.
		if (valueHolder.Value > int_max) {
			valueHolder.Value = int_max;
		}
		if (valueHolder.Value < int_min) {
			valueHolder.Value = int_min;
		}

		items[1].Text = TextFormat.PadLeft(valueHolder.Value.ToString(), 3, 3);
		return 0;
	}
}


//----------------------------------------------------------
///
/// ストレージの指定 StorageOption.
///
class StorageOption : MenuItem
{
	/// <summary>
	/// The owning scene, used to queue phase tasks and to call Reload after a load.
	/// </summary>
	private SettingsMenu menu;

	public StorageOption(SettingsMenu menu, string t, int x, int y)
		: base(t) {
			this.menu = menu;
			items.Add(new TileLabel(t, x, y, Height));
			foreach (TileLabel l in items) {
				GetSceneObjects().Add(l);
			}
	}

	public override int HandleInput(uint pushButton, uint triggerButton) {
		// Bit 16 queues the device-select task together with a callback task that runs
		// OnDeviceSelected.
		if ((triggerButton & 16) != 0) {
			menu.GetPhaseTasks().Add(new StorageHelper.DeviceSelectTask(), new DelegateTask(OnDeviceSelected));
		}
		return 0;
	}

	private void OnDeviceSelected() {
		// When no device is ready, nothing is loaded and no watcher is added.
		if (StorageHelper.IsDeviceReady()) {
			Sequence loading = new Sequence(true);
			LoadingIndicator indicator = new LoadingIndicator("LOADING", 36, 26);
			GameRoot.Current.HudPanel.Add(indicator, loading);
			// A Group holds the threaded loads (score table, then settings) and a Countdown(60).
			// After the Group, ApplyLoadedSettings and the indicator's ResetFade are queued.
			loading.Add(new Group(true).Add(
					new Sequence(true).Add(
						new DelegateThreadTask(SessionLocator.Current().ScoreTable.Load),
						new DelegateThreadTask(LoadSettings)),
					new Countdown(60)))
				.Add(new DelegateTask(ApplyLoadedSettings), new DelegateTask(indicator.ResetFade));
			// A HudPanel watcher is added to the menu's phase tasks.
			menu.GetPhaseTasks().Add(GameRoot.Current.HudPanel.CreateWatcher());
		}
	}

	private void LoadSettings() {
		Settings.Load(true);
	}

	private void ApplyLoadedSettings() {
		// Reload(true) also retakes the saved snapshot, so the freshly loaded values are not
		// treated as unsaved changes.
		if (Settings.RestoreBackup()) {
			menu.Reload(true);
		}
	}
}

///
/// メニュー1.
///
class SettingsMenu : SceneBase
{
	///
	/// 選択している項目.
	///
	private int menuSelect;
	/// <summary>
	/// Snapshot of Settings.Values[0..9], taken in the constructor and by Reload(true).
	/// OptionSaveTrigger compares against it.
	/// </summary>
	private int[] savedValues = new int[10];
	///
	/// メニュー項目.
	///
	private System.Collections.Generic.List<MenuItem> menuItems = new System.Collections.Generic.List<MenuItem>();
	private CompositePad pad = new CompositePad();


	///
	/// コンストラクタ.
	///
	public SettingsMenu() {
		GetSceneObjects().Add(new SolidRect(new Vector2Data(0, 0), new Vector2Data(1280, 720), new Microsoft.Xna.Framework.Color(0, 0, 0, 192)));
		GetSceneObjects().Add(new TileLabel("OPTION", 10, 2, 6));

		// Items sit in column 14 on rows 10, 12, 14, 16, 18 and 20. EXIT gets an extra gap at row
		// 23.
		int a = 14, b = 10;
		/* ----- メニューの追加 ----- */
		menuItems.Add(new VibrationOption("VIBRATION", Settings.GetSetting(Settings.OptionId.VIBRATION), a, b, new string[] { "OFF", " ON" }));
		b += 2;
		menuItems.Add(new NumericOption("SCREEN SIZE", Settings.GetSetting(Settings.OptionId.SCREENSIZE), a, b, 100, 150));
		b += 2;
		menuItems.Add(new VolumeOption("BGM VOLUME", Settings.GetSetting(Settings.OptionId.BGM_VOLUME), a, b, 0, 100));
		b += 2;
		menuItems.Add(new SeVolumeOption("SE VOLUME", Settings.GetSetting(Settings.OptionId.SE_VOLUME), a, b, 0, 100));
		b += 2;
		menuItems.Add(new NumericOption("WALLPAPER BRIGHTNESS", Settings.GetSetting(Settings.OptionId.WALLPAPER), a, b, 0, 100));
		b += 2;
		menuItems.Add(new StorageOption(this, "STORAGE DEVICE SELECT", a, b));
		b += 2;
		menuItems.Add(new ExitOption("EXIT", a, b + 1));

		foreach (MenuItem io in menuItems) {
			GetSceneObjects().Add(io);
		}

		for (int i = 0; i < 10; ++i) {
			savedValues[i] = Settings.Values[i].Value;
		}

		/* ----- init ----- */
		pad.ChildrenEnabled = true;
		pad.ChildrenVisible = true;
		// menuSelect starts at 0, which is VIBRATION. That item is not selectable, so the pad
		// starts configured as (0, 0, 0).
		if (menuItems[menuSelect].IsSelectable) {
			pad.Configure(12, 15, 1);
		} else {
			pad.Configure(0, 0, 0);
		}
	}

	protected override void OnDestroy() {
		Music.Stop();
		// Settings.ApplyAll runs whenever the scene is destroyed, even if nothing was saved.
		Settings.ApplyAll();
		pad.Destroy();
		base.OnDestroy();
	}

	///
	/// 項目の表示を読み直す.
	///
	/// <param name="resave">比較用の値も読み直すか.</param>
	public void Reload(bool resave) {
		for (int i = 0; i < menuItems.Count; ++i) {
			// Passing no buttons changes no value but redraws each item's text. It also resets
			// SeVolumeOption's repeat count and skips VolumeOption's music toggle.
			menuItems[i].HandleInput(0, 0);
		}
		if (resave) {
			for (int i = 0; i < 10; ++i) {
				savedValues[i] = Settings.Values[i].Value;
			}
		}
	}

	///
	/// 処理.
	///
	protected override void Setup() {
		pad.Update();
		#region 処理
		int saveSelect = menuSelect;
		// Up is 1 and Down is 2. Holding both gives 3, which falls to the default branch and
		// passes input to the focused item.
		switch ((pad.GetHeld() & 3)) {
		case 1:
			/* ----- 指先の移動(up) ----- */
			if (--menuSelect < 0) {
				// With seven items, Up from index 0 wraps to index 6, which is EXIT.
				menuSelect = menuItems.Count - 1;
			}
			SoundManager.Request(SoundManager.SoundEffect.Cursor);
			break;
		case 2:
			/* ----- 指先の移動(down) ----- */
			if (++menuSelect >= menuItems.Count) {
				menuSelect = 0;
			}
			SoundManager.Request(SoundManager.SoundEffect.Cursor);
			break;
		default:
			// The item receives GetPressed as pushButton and GetHeld as triggerButton. Only a
			// result of 1, which comes from ExitOption, is acted on.
			switch (menuItems[menuSelect].HandleInput(pad.GetPressed(), pad.GetHeld())) {
			case 1:
				// The conditions short-circuit in order, so storage is checked only when a value
				// differs from the snapshot.
				if (OptionSaveTrigger() && StorageHelper.DeviceSelected && StorageHelper.IsDeviceReady()) {
					Sequence loading = new Sequence(true);
					LoadingIndicator indicator = new LoadingIndicator("SAVING", 36, 26);
					GameRoot.Current.HudPanel.Add(indicator, loading);
					loading.Add(new Group(true).Add(
							new DelegateThreadTask(Settings.Save),
							new Countdown(60)))
						.Add(new DelegateTask(indicator.ResetFade));
				}
				// The wrapper task is queued whether or not a save was started.
				GetPhaseTasks().Add(CreateWrapper());
				break;
			}
			break;
		}
		if (menuSelect != saveSelect) {
			// The newly focused item is activated before the previous one is deactivated. For
			// SeVolumeOption this also resets its repeat count.
			menuItems[menuSelect].SetActive(true);
			menuItems[saveSelect].SetActive(false);
			if (menuItems[menuSelect].IsSelectable) {
				pad.Configure(12, 15, 1);
			} else {
				pad.Configure(0, 0, 0);
			}
		}
		for (int i = 0; i < menuItems.Count; ++i) {
			// Every frame the focused item is colored red and the rest white.
			menuItems[i].Color = (i == menuSelect ? Microsoft.Xna.Framework.Color.Red : Microsoft.Xna.Framework.Color.White);
		}
		#endregion
	}

	///
	/// オプションでトリガーされた引数とセーブ要求するか
	///
	/// <returns>trigger ? true : false.</returns>
	private bool OptionSaveTrigger() {
		// Returns true at the first differing entry. Only the first ten settings are compared.
		for (int i = 0; i < 10; ++i) {
			if (Settings.Values[i].Value != savedValues[i]) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// A ThreadTask that calls Settings.Save from RunWork and animates a "SAVING" label while that
	/// runs.
	/// </summary>
	class SavingIndicator : ThreadTask
	{
		int count;

		public SavingIndicator() {
		}

		protected override void RunWork() {
			Settings.Save();
		}

		protected override void OnTick() {
			++count;
			base.OnTick();
		}

		protected override void OnApply() {
			string s = "SAVING";
			// The dot count is (count / 20) % 4. Counts 0–19 show no dots, 20–39 show one, 60–79
			// show three, and 80 starts over.
			for (int i = 0; i < (count / 20) % 4; ++i) {
				s += ".";
			}
			DebugText.SetColor(Microsoft.Xna.Framework.Color.White);
			DebugText.SetCursor(36, 26);
			DebugText.Write(s);
			base.OnApply();
		}
	}
}


//----------------------------------------------------------
///
/// メニュー項目 EXIT.
///
class ExitOption : MenuItem
{
	public ExitOption(string t, int x, int y) : base(t) {
		items.Add(new TileLabel(t, x, y, Height));
		foreach (TileLabel l in items) {
			GetSceneObjects().Add(l);
		}
	}

	public override int HandleInput(uint pushButton, uint triggerButton) {
		// Bit 16 returns 1, which SettingsMenu.Setup handles by possibly saving and then queuing
		// its wrapper task.
		if ((triggerButton & 16) != 0) {
			return 1;
		}
		return 0;
	}
}


//----------------------------------------------------------
///
/// 任意の値を変更するメニュークラス BGM Volume.
///
class VolumeOption : NumericOption
{
	public VolumeOption(string t, Box<int> arg, int x, int y, int min, int max) : base(t, arg, x, y, min, max) {
	}

	/// <summary>
	/// Intentionally empty, so focus changes have no effect on this item.
	/// </summary>
	public override void SetActive(bool focus) {
	}

	public override int HandleInput(uint pushButton, uint triggerButton) {
		// Bit 16 toggles preview music, "c70_1" when starting. The base class then applies Left
		// and Right to the value.
		if ((triggerButton & 16) != 0) {
			if (Music.IsPlaying()) {
				Music.Stop();
			} else {
				Music.Play("c70_1", true);
			}
		}
		return base.HandleInput(pushButton, triggerButton);
	}

	protected override void Setup() {
		// The volume is applied every Setup, so changes take effect at once. For example, a value
		// of 75 gives a VolumeScale of 0.75.
		Music.VolumeScale = valueHolder.Value / 100f;
		base.Setup();
	}
}


//----------------------------------------------------------
///
/// 任意の値を変更するメニュークラス SE Volume.
///
class SeVolumeOption : NumericOption
{
	bool focus;
	/// <summary>
	/// Counts consecutive HandleInput calls with bit 16 in pushButton. SetActive resets it.
	/// </summary>
	int count;

	public SeVolumeOption(string t, Box<int> arg, int x, int y, int min, int max)
		: base(t, arg, x, y, min, max)
	{ }

	public override void SetActive(bool focus) {
		this.focus = focus;
		count = 0;
	}

	protected override void Setup() {
		// Like the BGM option, the SE volume is pushed every Setup as value / 100.
		SoundManager.SetVolume(valueHolder.Value / 100f);
		base.Setup();
	}

	public override int HandleInput(uint pushButton, uint triggerButton) {
		// While bit 16 stays pressed, the sample sound plays on every fourth consecutive call (the
		// 4th, 8th, and so on). Any call without the bit starts the count over.
		if ((pushButton & 16) != 0) {
			if (++count >= 4) {
				count = 0;
				SoundManager.Request(SoundManager.SoundEffect.Sample);
			}
		} else {
			count = 0;
		}
		return base.HandleInput(pushButton, triggerButton);
	}
}
