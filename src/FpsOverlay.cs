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
		// Frames are counted per draw. Once accumulated totalTime reaches 1000, that count becomes
		// the shown figure and both restart.
		fpsCnt++;
		fpsTime += GameHost.totalTime;
		if (fpsTime >= 1000) {
			fps = fpsCnt;
			fpsTime = 0;
			fpsCnt = 0;
		}

		DebugLog.LogColor(Microsoft.Xna.Framework.Color.White);
		// Rows 21..18 show frame rate, trial state, HUD count and live Behavior count.
		DebugLog.LogPair(35, 21);
		DebugLog.LogCode(4);
		DebugLog.LogText("" + fps.ToString("d2") + "fps");

		DebugLog.LogColor(Microsoft.Xna.Framework.Color.White);
		DebugLog.LogPair(35, 20);
		DebugLog.LogCode(4);
		DebugLog.LogText(TrialMode.IsTrial().ToString());
		
		DebugLog.LogColor(Microsoft.Xna.Framework.Color.White);
		DebugLog.LogPair(35, 19);
		DebugLog.LogCode(4);
		DebugLog.LogText(GameRoot.Current.HudPanel.Count.ToString());
		
		DebugLog.LogColor(Microsoft.Xna.Framework.Color.White);
		DebugLog.LogPair(35, 18);
		DebugLog.LogCode(4);
		DebugLog.LogText(Behavior.LiveCount.ToString());
		
	}
}
