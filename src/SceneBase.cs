/// <summary>
/// Base for scenes that hold two lists: a Group of scene objects run side by side and a Sequence of
/// phase tasks run one after another. Each tick calls Setup whenever the task list is empty, then
/// updates the tasks before the objects. Apply goes objects first, then tasks, and Destroy destroys
/// both lists.
/// </summary>
internal abstract class SceneBase : Behavior
{
    private Group sceneObjects;

    private Sequence phaseTasks;

    protected abstract void Setup();

    public SceneBase()
    {
        this.sceneObjects = new Group(false);
        this.phaseTasks = new Sequence(false);
    }

    protected override void OnDestroy()
    {
        this.phaseTasks.Destroy();
        this.sceneObjects.Destroy();
    }

    public Sequence GetPhaseTasks()
    {
        return this.phaseTasks;
    }

    public Group GetSceneObjects()
    {
        return this.sceneObjects;
    }

    protected override void OnTick()
    {
        if (this.phaseTasks.Count == 0U)
        {
            this.Setup();
        }
        this.phaseTasks.Update();
        this.sceneObjects.Update();
    }

    protected override void OnApply()
    {
        this.sceneObjects.Apply();
        this.phaseTasks.Apply();
        base.OnApply();
    }
}
