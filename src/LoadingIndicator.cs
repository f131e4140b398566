/*
 * Shows a message with a cycling run of dots over a dark, full-width strip whose height eases in
 * from zero. Phase 0 counts ticks and draws the text. ResetFade switches to phase 1, which hides
 * the text and eases the strip back to zero, and the indicator finishes once the strip reaches
 * zero.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

internal class LoadingIndicator : Behavior {
	public LoadingIndicator(string message, int column, int row) {
		text = message;
		x = column;
		y = row;
		scale = 3f;
		fadeTween = new EasedFloatTween(fade, 0f, 1f, 10, -2f);
		// The strip is centred on text row y. With scale 3 and y 10, its centre is at 10 * 24 + 12
		// = 252 and its height is 48.
		backdrop = new SolidRect(0f, y * 8 * scale + 4f * scale, 1280f, 8f * scale + 8f * scale, new Color(0, 0, 0, 192));
		backdrop.SetOrigin(0f, 0.5f);
	}

	protected override void OnDestroy() {
		fadeTween.Destroy();
		backdrop.Destroy();
		base.OnDestroy();
	}

	public void ResetFade() {
		fadeTween = new EasedFloatTween(fade, fade.Value, 0f, 10, -2f);
		phase = 1;
	}

	protected override void OnTick() {
		fadeTween.Update();
		backdrop.SetScale(1f, fade.Value);
		backdrop.Update();

		switch (phase) {
		case 0:
			ticks++;
			break;
		case 1:
			// The exact comparison holds because the tween writes its end value 0 exactly on its
			// last tick.
			if (fade.Value == 0f) {
				SetDone();
			}
			break;
		}
	}

	protected override void OnApply() {
		backdrop.Apply();

		if (phase == 0) {
			string line = text;
			// ticks / 20 % 4 gives zero to three dots, adding one every 20 ticks and then starting
			// over.
			for (int dot = 0; dot < ticks / 20 % 4; dot++) {
				line += ".";
			}
			DebugText.SetScale(3);
			DebugText.SetColor(Color.White);
			DebugText.SetCursor(x, y);
			DebugText.Write(line);
		}
	}

	private Box<float> fade = new Box<float>();

	private EasedFloatTween fadeTween;
	private int ticks;
	private string text;
	private int x;
	private int y;
	private float scale;
	private SolidRect backdrop;
	private uint phase;
}
