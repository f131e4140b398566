/// <summary>
/// Supplies the given delegate as the work that ThreadTask runs on its worker thread.
/// </summary>
class DelegateThreadTask : ThreadTask
{
    public delegate void WorkItem();

    private WorkItem work;

    public DelegateThreadTask(WorkItem a)
    {
        work = a;
    }

    protected override void RunWork()
    {
        work();
    }
}
