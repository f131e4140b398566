///
/// デバッグ用のテキスト.
///
class FpsOverlay : Behavior
{
	private uint fpsCnt;
	private double fpsTime;
	private uint fps;

	public FpsOverlay(){
	}

	protected override void OnTick() {
	}

	protected override void OnApply() {
		fpsCnt++;
		// GameHost.totalTime is added every frame, and once the sum reaches 1000 the number of
		// frames counted since the last reset becomes the shown fps.
		fpsTime += GameHost.totalTime;
		if (fpsTime >= 1000) {
			fps = fpsCnt;
			fpsTime = 0;
			fpsCnt = 0;
		}

		DebugText.SetColor(Microsoft.Xna.Framework.Color.White);
		// Four lines are drawn at column 35 on rows 21 down to 18: fps padded to at least two
		// digits, the trial flag, the HudPanel count and Behavior.LiveCount.
		DebugText.SetCursor(35, 21);
		DebugText.SetScale(4);
		DebugText.Write("" + fps.ToString("d2") + "fps");

		DebugText.SetColor(Microsoft.Xna.Framework.Color.White);
		DebugText.SetCursor(35, 20);
		DebugText.SetScale(4);
		DebugText.Write(TrialMode.IsTrial().ToString());
		
		DebugText.SetColor(Microsoft.Xna.Framework.Color.White);
		DebugText.SetCursor(35, 19);
		DebugText.SetScale(4);
		DebugText.Write(GameRoot.Current.HudPanel.Count.ToString());
		
		DebugText.SetColor(Microsoft.Xna.Framework.Color.White);
		DebugText.SetCursor(35, 18);
		DebugText.SetScale(4);
		DebugText.Write(Behavior.LiveCount.ToString());
		
	}
}
