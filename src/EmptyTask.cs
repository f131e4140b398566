/// <summary>
/// 何もしない合法的空っぽ君だ！
/// </summary>
class EmptyTask : Behavior
{
    /// <summary>
    /// Placeholder behavior that stays in place and does nothing each tick.
    /// </summary>
    protected override void OnTick()
    {
    }
}
