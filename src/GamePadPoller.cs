/// <summary>
/// Keeps one static snapshot per XNA game pad, and every getter returns whatever the last PollAll
/// stored for that pad. PollAll reads each of the four pads, packs the D-pad and face buttons into
/// a bit mask, copies the sticks and triggers, and zeroes the analog values of disconnected pads.
/// Vibrate drives the motors only for pads whose vibration is enabled, but a nonzero request always
/// arms a countdown that PollAll decrements until it stops the motors. The stick getters pass the
/// raw values through a radial dead zone before returning them. Every pad id must be 0 to 3.
/// </summary>
class GamePadPoller
{
	private class GamePadSlot
	{
		public bool vibrationEnabled;
		public Microsoft.Xna.Framework.Input.GamePadState padState;
		public uint buttonMask;
		public int vibrationTimer;
		public Microsoft.Xna.Framework.Vector2 leftStick;
		public Microsoft.Xna.Framework.Vector2 rightStick;
		public float leftTrigger;
		public float rightTrigger;
	}
	/// <summary>
	/// Slot index equals PlayerIndex One..Four cast to an integer, so index 0 is PlayerIndex.One.
	/// </summary>
	private static GamePadSlot[] pads = {
		new GamePadSlot(), new GamePadSlot(),
		new GamePadSlot(), new GamePadSlot() };

	private GamePadPoller()
	{
	}

	///
	/// ゲームパッドの 全部のボタンの状態をアップデートして取得.
	///
	public static void PollAll()
	{
		for (Microsoft.Xna.Framework.PlayerIndex id = Microsoft.Xna.Framework.PlayerIndex.One; id <= Microsoft.Xna.Framework.PlayerIndex.Four; ++id)
		{
			Microsoft.Xna.Framework.Input.GamePadState gamePadState = Microsoft.Xna.Framework.Input.GamePad.GetState(id);
			pads[(uint)id].padState = gamePadState;
			// Bit layout: Up 1, Down 2, Left 4, Right 8, A 16, B 32, X 64, Y 128, Start 256, Back
			// 512. A disconnected pad keeps the mask at 0.
			uint buttons = 0;
			if (gamePadState.IsConnected) {
				if (gamePadState.DPad.Up == Microsoft.Xna.Framework.Input.ButtonState.Pressed) {
					buttons |= 1;
				}
				if (gamePadState.DPad.Down == Microsoft.Xna.Framework.Input.ButtonState.Pressed) {
					buttons |= 2;
				}
				if (gamePadState.DPad.Left == Microsoft.Xna.Framework.Input.ButtonState.Pressed) {
					buttons |= 4;
				}
				if (gamePadState.DPad.Right == Microsoft.Xna.Framework.Input.ButtonState.Pressed) {
					buttons |= 8;
				}
				if (gamePadState.Buttons.A == Microsoft.Xna.Framework.Input.ButtonState.Pressed) {
					buttons |= 16;
				}
				if (gamePadState.Buttons.B == Microsoft.Xna.Framework.Input.ButtonState.Pressed) {
					buttons |= 32;
				}
				if (gamePadState.Buttons.X == Microsoft.Xna.Framework.Input.ButtonState.Pressed) {
					buttons |= 64;
				}
				if (gamePadState.Buttons.Y == Microsoft.Xna.Framework.Input.ButtonState.Pressed) {
					buttons |= 128;
				}
				if (gamePadState.Buttons.Start == Microsoft.Xna.Framework.Input.ButtonState.Pressed) {
					buttons |= 256;
				}
				if (gamePadState.Buttons.Back == Microsoft.Xna.Framework.Input.ButtonState.Pressed) {
					buttons |= 512;
				}
				pads[(uint)id].leftTrigger = gamePadState.Triggers.Left;
				pads[(uint)id].rightTrigger = gamePadState.Triggers.Right;
				pads[(uint)id].leftStick = gamePadState.ThumbSticks.Left;
				pads[(uint)id].rightStick = gamePadState.ThumbSticks.Right;
			} else {
				// A disconnected pad gets zeroed sticks and triggers, but padState still holds the
				// disconnected state read above.
				pads[(uint)id].leftStick.X = pads[(uint)id].leftStick.Y = 0;
				pads[(uint)id].rightStick.X = pads[(uint)id].rightStick.Y = 0;
				pads[(uint)id].leftTrigger = 0;
				pads[(uint)id].rightTrigger = 0;
			}
			// The timer counts polls. After Vibrate sets it to 10, the tenth PollAll brings it to
			// 0 and sends the stop, even when vibration is disabled or the pad is disconnected.
			if (pads[(uint)id].vibrationTimer > 0) {
				if (--pads[(uint)id].vibrationTimer <= 0) {
					Microsoft.Xna.Framework.Input.GamePad.SetVibration(id, 0, 0);
				}
			}
			pads[(uint)id].buttonMask = buttons;
		}
	}

	///
	/// PollAll()で取得したGamePadStateを取得.
	///
	/// <param name="id">パッドIDを指定</param>
	public static Microsoft.Xna.Framework.Input.GamePadState GetState(int id)
	{
		// The id is an array index, so a value outside 0 to 3 throws.
		return pads[id].padState;
	}


	///
	/// ゲームパッドの 全部のボタンの状態の取得.
	///
	/// <param name="id"> ゲームパッドであることを示した整数をセットする. </param>
	///
	/// <returns> ゲームパッドの 全部のボタンの状態 ( 戻り値 ). </returns>
	public static uint GetButtonMask(int id)
	{
		return pads[id].buttonMask;
	}

	/// <summary>
	/// バイブレーション開始
	/// </summary>
	/// <param name="id">パッド番号</param>
	/// <param name="left">左モーター</param>
	/// <param name="right">右モーター</param>
	public static void Vibrate(int id, float left, float right)
	{
		// When vibration is disabled nothing is sent to the motors here. A zero request on an
		// enabled pad stops them at once and leaves the timer as it was.
		if (pads[id].vibrationEnabled) {
			Microsoft.Xna.Framework.Input.GamePad.SetVibration((Microsoft.Xna.Framework.PlayerIndex)id, left, right);
		}
		if (left > 0 || right > 0) {
			// Each new nonzero request resets the countdown to ten polls, so repeated calls keep
			// the motors running.
			pads[id].vibrationTimer = 10;
		}
	}

	/// <summary>
	/// バイブレーション有効
	/// </summary>
	/// <param name="id">パッド番号</param>
	public static void EnableVibration(int id)
	{
		pads[id].vibrationEnabled = true;
	}

	/// <summary>
	/// バイブレーション停止
	/// </summary>
	/// <param name="id">パッド番号</param>
	public static void DisableVibration(int id)
	{
		pads[id].vibrationEnabled = false;
	}

	/// <summary>
	/// スティック左取得
	/// </summary>
	/// <param name="a">絶対値</param>
	public static Microsoft.Xna.Framework.Vector2 GetLeftStick(int id, float a) {
		// The argument a is used as the dead-zone radius in GetStick.
		return GetStick(ref pads[id].leftStick, id, a);
	}

	/// <summary>
	/// スティック右取得
	/// </summary>
	/// <param name="a">絶対値</param>
	public static Microsoft.Xna.Framework.Vector2 GetRightStick(int id, float a) {
		return GetStick(ref pads[id].rightStick, id, a);
	}

	public static float GetLeftTrigger(int id) {
		return pads[id].leftTrigger;
	}

	public static float GetRightTrigger(int id) {
		return pads[id].rightTrigger;
	}

	private static Microsoft.Xna.Framework.Vector2 GetStick(
		ref Microsoft.Xna.Framework.Vector2 ts, int id, float deadzone) {
		// The squared length is compared with the squared radius, so no square root is needed for
		// sticks inside the dead zone. Past the radius, the length is rescaled to (m − d)/(1 − d)
		// in the same direction. For example, with d = 0.2 and a stick at (0.6, 0), the result is
		// 0.4/0.8 = 0.5, giving (0.5, 0).
		float m2 = ts.X * ts.X + ts.Y * ts.Y;
		if (m2 > deadzone * deadzone) {
			float m = (float)System.Math.Sqrt(m2);
			float scaled = (m - deadzone) / (1 - deadzone);
			// The clamp keeps the returned vector's length at most 1.
			if (scaled > 1) {
				scaled = 1;
			}
			float at = (float)System.Math.Atan2(ts.Y, ts.X);
			return new Microsoft.Xna.Framework.Vector2(
				(float)System.Math.Cos(at) * scaled, (float)System.Math.Sin(at) * scaled);
		} else {
			return new Microsoft.Xna.Framework.Vector2(0, 0);
		}
	}
}
