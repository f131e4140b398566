/*
 * Plays rumble patterns on the gamepad of the player index given by InputRecorder. Each tick it
 * advances the queued tween group, which writes two boxed motor levels, and sends those levels to
 * the pad. When the queue is empty it stops the vibration and marks itself done.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

internal class RumbleController : Behavior {
	protected override void OnDestroy() {
		rumbleQueue.Destroy();
		base.OnDestroy();
	}

	public Box<float> GetMotor(int index) {
		// Index 0 or 1 is the only valid index; the motors array holds two boxes.
		return motors[index];
	}

	public Group GetQueue() {
		return rumbleQueue;
	}

	protected override void OnTick() {
		int player = (int)InputRecorder.GetInstance().PlayerIndex;

		rumbleQueue.Update();
		if (rumbleQueue.Count == 0) {
			GamePadPoller.Vibrate(player, 0f, 0f);
			SetDone();
		} else {
			GamePadPoller.Vibrate(player, motors[0].Value, motors[1].Value);
		}
	}

	private Group rumbleQueue = new Group();
	private Box<float>[] motors = new Box<float>[] {
		new Box<float>(),
		new Box<float>(),
	};
}
