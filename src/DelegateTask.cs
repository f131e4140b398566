/// <summary>
/// Runs the given delegate on its first tick, then marks itself done.
/// </summary>
class DelegateTask : Behavior
{
    public delegate void TaskAction();

    private TaskAction action;

    public DelegateTask(TaskAction a)
    {
        action = a;
    }

    protected override void OnTick()
    {
        action();

        SetDone();
    }
}
