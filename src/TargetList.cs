/// <summary>
/// A global registry of targetable objects, kept as a doubly linked list with the newest entry at
/// the head. Each entry gets an id from a counter that starts at 1, so 0 can mean no match.
/// FindNearest returns the id of the first entry, newest first, whose circle overlaps the given
/// one, which is not necessarily the closest. FindById finds an entry again from its id.
/// </summary>
internal class TargetList
{
    private static uint nextId;

    private static TargetList head;

    private IWGHanged owner;

    private uint id;

    private TargetList previous;

    private TargetList next;

    public TargetList(IWGHanged owner)
    {
        this.owner = owner;
        TargetList.nextId += 1U;
        this.id = TargetList.nextId;
        this.next = TargetList.head;
        this.previous = null;
        TargetList.head = this;
        if (this.next != null)
        {
            this.next.previous = this;
        }
    }

    public void Unlink()
    {
        if (this.next != null)
        {
            this.next.previous = this.previous;
        }
        if (this.previous != null)
        {
            this.previous.next = this.next;
            return;
        }
        // An entry with no previous entry is the head, so the head moves to its successor.
        TargetList.head = this.next;
    }

    ~TargetList()
    {
    }

    public uint GetId()
    {
        return this.id;
    }

    public ECvec GetOwnerPosition()
    {
        return this.owner.GetPosition();
    }

    public float GetOwnerRadius()
    {
        return this.owner.GetRadius();
    }

    public static uint FindNearest(ECvec point, float radius)
    {
        TargetList entry = TargetList.head;
        while (entry != null)
        {
            ECvec offset = ECvec.Subtract(entry.GetOwnerPosition(), point);
            float distance = VecMath.SqrLength(ref offset);
            // For example, an owner radius of 16 and a radius of 8 match when the squared distance
            // is below 576, that is within 24 units.
            if (distance < VecMath.Square(entry.GetOwnerRadius() + radius))
            {
                return entry.id;
            }
            entry = entry.next;
        }
        return 0U;
    }

    public static TargetList FindById(uint id)
    {
        TargetList entry = TargetList.head;
        while (entry != null)
        {
            if (entry.id == id)
            {
                return entry;
            }
            entry = entry.next;
        }
        return null;
    }
}
