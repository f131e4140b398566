/*
 * Starts a new thread running RunWork on the first tick. Later ticks check for completion, and the
 * task is marked done once the work has returned.
 */
using System.Threading;

abstract class ThreadTask : Behavior
{
    /// <summary>
    /// 処理専用
    /// </summary>
    private Thread workerThread;

    private uint step;

    /// <summary>
    /// 処理完了フラグ
    /// </summary>
    private bool finished;

    /// <summary>
    /// 処理開始に呼ばれる
    /// </summary>
    protected abstract void RunWork();
    
    protected override void OnTick()
    {
        switch (step)
        {
            case 0:
                //スレッド起動
                workerThread = new Thread(ThreadMain);
                workerThread.Start();

                step++;
                break;
            case 1:
                if (finished)
                {
                    SetDone();
                }
                break;
        }
    }

    private void ThreadMain()
    {
        RunWork();

        // Set only after RunWork returns, so SetDone never comes before the work ends. An
        // exception in RunWork leaves the flag false.
        finished = true;
    }
}
