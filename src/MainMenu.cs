///
/// タイトルと関数.
///
class BlinkingLabel : Behavior
{
	///
	/// カラー.
	///
	private Microsoft.Xna.Framework.Color col;
	///
	/// タイトル.
	///
	private string title;
	///
	/// メニューの座標.
	///
	private int menuPosX;
	private int menuPosY;
	/// <summary>
	/// State 0 leaves the color alone, so an owner can set it freely. State 1 is entered through
	/// Restart and makes OnTick blink the color.
	/// </summary>
	private int state;
	private int count;

	///
	/// コンストラクタ.
	///
	///
	/// <param name="t">メニュー名.</param>
	/// <param name="mx">メニューの座標(x).</param>
	/// <param name="my">メニューの座標(y).</param>
	public BlinkingLabel(string t, int mx, int my)
	{
		title = t;
		menuPosX = mx;
		menuPosY = my;
		col = Microsoft.Xna.Framework.Color.White;
	}

	///
	/// 設定 : カラー.
	///
	public Microsoft.Xna.Framework.Color Color {
		get { return col; }
		set { col = value; }
	}

	///
	/// 処理.
	///
	protected override void OnTick() {
		switch (state) {
		case 0:
			break;
		case 1:
			++count;
			// Bit 2 of count flips every four ticks. Ticks 1–3 give orange-red (255,32,0), ticks
			// 4–7 give white, and the pattern repeats.
			col = (count >> 2 & 1) != 0 ?
				Microsoft.Xna.Framework.Color.White :
				new Microsoft.Xna.Framework.Color(255, 32, 0, 255);
			break;
		}
	}

	/// <summary>
	/// MainMenu calls this on the chosen item once it stops recoloring the items, so from then on
	/// the blink is what shows.
	/// </summary>
	public void Restart() {
		count = 0;
		state = 1;
	}

	///
	/// 描画.
	///
	protected override void OnApply() {
		DebugText.SetColor(col);
		DebugText.SetCursor(menuPosX, menuPosY);
		DebugText.Write(title);
		DebugText.SetColor(Microsoft.Xna.Framework.Color.White);
		// The DebugText color is reset to white so later writes are not tinted with this label's
		// color.
		base.OnApply();
	}
}

///
/// デバッグメニュー.
///
class MainMenu : SceneBase
{
	///
	/// メニュー項目.
	///
	private System.Collections.Generic.List<BlinkingLabel> menuItem;
	///
	/// 選択している項目.
	///
	private int menuSelect;
	private int idleFrames;
	/// <summary>
	/// State 0 is selection, 1 is set after a confirm and sets finished on a later Setup, and 100
	/// is the exit path entered by Back.
	/// </summary>
	private int state;
	private bool finished;
	/// <summary>
	/// One PlayerInput for each pad index 0–3. Their held bits are ORed together, so any pad can
	/// move the cursor.
	/// </summary>
	private PlayerInput[] pads = new PlayerInput[4];

	///
	/// コンストラクタ.
	///
	///
	/// <param name="ms">選択している項目.</param>
	public MainMenu(int ms)
	{
		menuSelect = ms;

		menuItem = new System.Collections.Generic.List<BlinkingLabel>();
		// The items sit at column 17 on rows 19, 21 and 23.
		int mx = 17, my = 19;

		menuItem.Add(new BlinkingLabel("START", mx, my)); my += 2;
		menuItem.Add(new BlinkingLabel("OPTION", mx, my)); my += 2;
		menuItem.Add(new BlinkingLabel("MANUAL", mx, my)); my += 2;

		foreach (BlinkingLabel m in menuItem) {
			GetSceneObjects().Add(m);
		}

		for (int i = 0; i < pads.Length; ++i) {
			pads[i] = new PlayerInput(i);
			pads[i].IsEnabled = true;
			pads[i].IsVisible = true;
			GetSceneObjects().Add(pads[i]);
		}

		// The flag stays true for the menu's lifetime and is cleared in OnDestroy.
		GameHost.menuActive = true;
	}

	protected override void OnDestroy() {
		GameHost.menuActive = false;
		base.OnDestroy();
	}

	///
	/// 取得 : 選択している項目.
	///
	public int SelectedIndex {
		get { return menuSelect; }
	}

	///
	/// 取得 : 終了フラグ.
	///
	public bool IsFinished {
		get { return finished; }
	}

	///
	/// 取得 : 入力の無いフレーム数.
	///
	public int IdleFrames {
		get { return idleFrames; }
	}

	///
	/// 処理.
	///
	protected override void Setup() {
		uint button = 0;
		for (int i = 0; i < pads.Length; ++i) {
			// The tested values match GamePadPoller's mask: 512 Back, 272 = 256|16 Start or A, 1
			// Up, 2 Down.
			button |= pads[i].GetHeld();
		}
		switch (state) {
		case 0:
			// Back is tested before confirm and cursor, so it wins when several buttons are held
			// together.
			if ((button & 512u) != 0) {
				GetPhaseTasks().Add(GameRoot.Current.HudPanel.CreateWatcher());
				state = 100;
				break;
			}
			if ((button & 272u) != 0) {
				// For item 0 only, the pad with the lowest index that holds Start or A is recorded
				// as InputRecorder's player index.
				if (menuSelect == 0) {
					for (int i = 0; i < pads.Length; ++i) {
						if ((pads[i].GetHeld() & 272u) != 0) {
							Music.Stop();
							SoundManager.Request(SoundManager.SoundEffect.Decide);
							menuItem[menuSelect].Restart();
							GetPhaseTasks().Add(new Countdown(60));
							InputRecorder.GetInstance().PlayerIndex = (Microsoft.Xna.Framework.PlayerIndex)i;
							++state;
							return;
						}
					}
					break;
				}
				Music.Stop();
				SoundManager.Request(SoundManager.SoundEffect.Decide);
				menuItem[menuSelect].Restart();
				GetPhaseTasks().Add(new Countdown(60));
				++state;
				break;
			}
			if ((button & 1u) != 0) {
				// With three items, Up from item 0 gives (0 − 1 + 3) % 3 = 2, the last item.
				SoundManager.Request(SoundManager.SoundEffect.Cursor);
				// Up and down wrap around the item list; idleFrames counts frames without
				// either and is exposed as IdleFrames.
				menuSelect = (menuSelect - 1 + menuItem.Count) % menuItem.Count;
				idleFrames = 0;
			} else if ((button & 2u) != 0) {
				SoundManager.Request(SoundManager.SoundEffect.Cursor);
				menuSelect = (menuSelect + 1) % menuItem.Count;
				idleFrames = 0;
			} else {
				idleFrames++;
			}
			for (int i = 0; i < menuItem.Count; ++i) {
				// Colors are rewritten only in state 0. Once a confirm moves state on, the chosen
				// label's own blinking is no longer overwritten.
				menuItem[i].Color = (i == menuSelect) ? Microsoft.Xna.Framework.Color.Red : Microsoft.Xna.Framework.Color.White;
			}
			break;
		case 1:
			finished = true;
			break;
		case 100:
			// The exit path adds a fully transparent full-screen rectangle and queues, on
			// HudPanel, a fade to black over 15, a Countdown(3), then GameHost.gameHost.Exit.
			GetSceneObjects().Add(new SolidRect(0, 0, 1280, 720, new Microsoft.Xna.Framework.Color(0, 0, 0, 0)));
			GameRoot.Current.HudPanel.Add(new Sequence(true).Add(
				GameHost.CreateFade(new Microsoft.Xna.Framework.Color(0, 0, 0, 255), 15),
				new Countdown(3),
				new DelegateTask(GameHost.gameHost.Exit)));
			GetPhaseTasks().Add(new EmptyTask());
			break;
      default:
        break;
		}
	}
}
