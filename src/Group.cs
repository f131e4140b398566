/// <summary>
/// Runs its children side by side. Each tick updates every idle child in the order the children
/// were added, and removes and destroys finished ones; Apply applies all children in that same
/// order.
/// </summary>
internal class Group : LinkedEntityList
{
    public Group(bool completeWhenEmpty) : base(completeWhenEmpty)
    {
    }

    public Group() : base(false)
    {
    }

    protected override void OnTick()
    {
        Behavior node = first;
        while (node != null)
        {
            switch (node.CurrentState)
            {
                case Behavior.State.Idle:
                    node.Update();
                    break;
                case Behavior.State.Done:
                    base.Remove(node);
                    break;
            }
            node = node.Previous;
        }
    }

    protected override void OnApply()
    {
        Behavior node = first;
        while (node != null)
        {
            node.Apply();
            node = node.Previous;
        }
    }
}
