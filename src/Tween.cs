/// <summary>
/// Moves a shared Vector2Data linearly from start to goal over duration ticks, writing into the
/// object it was given. elapsed is incremented before the check, so with duration 4 the ticks give
/// 1/4, 2/4 and 3/4 of the way, then the goal together with SetDone. A duration of 0 snaps to the
/// goal on the first tick.
/// </summary>
class Tween : Behavior
{
	//カレントバッファ
	private Vector2Data current;

	//スタート
	private Vector2Data start;

	//ゴール
	private Vector2Data goal;

	//経過時間を0起算で記録するフィールド
	private uint elapsed;

	//移動に要する全時間が記録されるフィールド
	private uint duration;

	public Tween( ref Vector2Data current, Vector2Data start, Vector2Data end, uint time )
	{
		this.current = current;
		this.start = new Vector2Data( start.X, start.Y );
		goal = new Vector2Data( end.X, end.Y );

		elapsed = 0;
		duration = time;
	}

	//1フレーム進めるメソッド
	protected override void OnTick()
	{
		if ( ( this.elapsed = this.elapsed + 1 ) >= this.duration )
		{
			current.X = goal.X;
			current.Y = goal.Y;
			this.SetDone();
			return;
		}
		current.X = start.X + ( goal.X - start.X ) * (float)this.elapsed / (float)this.duration;
		current.Y = start.Y + ( goal.Y - start.Y ) * (float)this.elapsed / (float)this.duration;
	}
}
