/// <summary>
/// 今実行されているモードがどれかを判定する、保持するクラスです。
/// </summary>
class TaskRunner
{
    //今実行されているモード
    private static Behavior current;

    public static void Clear()
    {
    }

    /// <summary>
    /// 今のモードを破棄します
    /// </summary>
    public static void Advance()
    {
        // Throws if no current behavior was ever set.
        current.Destroy();
    }

    public TaskRunner()
    {
    }

    public TaskRunner(Behavior task)
    {
        current = task;
    }

    public static void SetCurrent(Behavior task)
    {
        current = task;
    }

    public static Behavior Current
    {
        get
        {
            return current;
        }
    }

    /// <summary>
    /// 現在発動しているモードが、次の段階(Main)へ行けるか見る
    /// </summary>
    public static bool TryBegin()
    {
        // Advances the current behavior only while it is in state Idle; returns whether it did.
        bool ready = current.CurrentState == Behavior.State.Idle;
        if (ready)
        {
            current.Update();
        }
        return ready;
    }

    /// <summary>
    /// 現在発動しているモードを終了させる
    /// </summary>
    public static void Finish()
    {
        current.Apply();
    }
}
