/// <summary>
/// Runs its children one after another. Each tick updates from the oldest child on and stops at the
/// first child that stays idle. Children that finish are removed and destroyed, and active ones are
/// passed over in the same tick. Only the oldest child is applied.
/// </summary>
internal class Sequence : LinkedEntityList
{
    public Sequence(bool completeWhenEmpty) : base(completeWhenEmpty)
    {
    }

    public Sequence() : base(false)
    {
    }

    protected override void OnTick()
    {
        Behavior node = first;
        while (node != null)
        {
            // Read before Update and Remove, so the walk can continue past a node that gets
            // removed.
            Behavior following = node.Previous;
            node.Update();
            switch (node.CurrentState)
            {
                case Behavior.State.Idle:
                    return;
                case Behavior.State.Done:
                    base.Remove(node);
                    node = following;
                    continue;
                case Behavior.State.Active:
                    node = following;
                    continue;
                default:
                    continue;
            }
        }
    }

    protected override void OnApply()
    {
        if (first != null)
        {
            first.Apply();
        }
    }
}
