/// <summary>
/// An ordered, doubly linked list of child behaviours that subclasses tick and apply. Items are
/// appended at the tail, and each removed item is destroyed. Clearing or destroying the list
/// destroys every child. A list built with completeWhenEmpty marks itself done as soon as a removal
/// leaves it empty.
/// </summary>
internal abstract class LinkedEntityList : Behavior
{
    private bool completeWhenEmpty;

    protected uint count;

    /// <summary>
    /// first is the oldest entry and last the newest. Previous points from an entry to the one
    /// added after it, and Next to the one added before, so walks start at first and follow
    /// Previous.
    /// </summary>
    protected Behavior first;

    protected Behavior last;

    public LinkedEntityList(bool completeWhenEmpty)
    {
        this.completeWhenEmpty = completeWhenEmpty;
    }

    protected override void OnDestroy()
    {
        this.Clear();
    }

    public LinkedEntityList Add(Behavior item)
    {
        uint previousCount;
        // An empty list makes the item both ends; otherwise it is appended after last.
        if ((previousCount = this.count) == 0U)
        {
            this.first = (this.last = item);
        }
        else
        {
            this.last.Previous = item;
            item.Next = this.last;
            this.last = item;
        }
        this.count = previousCount + 1;
        return this;
    }

    public LinkedEntityList Add(Behavior first, Behavior second)
    {
        this.Add(first);
        this.Add(second);
        return this;
    }

    public LinkedEntityList Add(Behavior first, Behavior second, Behavior third)
    {
        this.Add(first);
        this.Add(second);
        this.Add(third);
        return this;
    }

    public LinkedEntityList Add(Behavior first, Behavior second, Behavior third, Behavior fourth)
    {
        this.Add(first);
        this.Add(second);
        this.Add(third);
        this.Add(fourth);
        return this;
    }

    public void Remove(Behavior item)
    {
        // The item must belong to this list. The removed item's own Previous and Next are left as
        // they were, which lets Group read node.Previous after removing that node.
        if ((this.count = this.count - 1U) == 0U)
        {
            this.first = (this.last = null);
            if (this.completeWhenEmpty)
            {
                this.SetDone();
            }
        }
        else if (this.first == item)
        {
            this.first = this.first.Previous;
            this.first.Next = null;
        }
        else if (this.last == item)
        {
            this.last = this.last.Next;
            this.last.Previous = null;
        }
        else
        {
            item.Next.Previous = item.Previous;
            item.Previous.Next = item.Next;
        }
        item.Destroy();
    }

    public void Clear()
    {
        // Destroys every child, oldest first, without calling Remove, so completeWhenEmpty does
        // not mark the list done.
        Behavior node = first;
        while (node != null)
        {
            node.Destroy();
            node = node.Previous;
        }
        this.first = (this.last = null);
        this.count = 0U;
    }

    public Behavior CreateWatcher()
    {
        return new LinkedEntityList.Watcher(this);
    }

    public uint Count
    {
        get
        {
            return this.count;
        }
    }

    /// <summary>
    /// A behaviour that marks itself done on the first tick the watched list is empty.
    /// </summary>
    private class Watcher : Behavior
    {
        public Watcher(LinkedEntityList list)
        {
            this.list = list;
        }

        protected override void OnTick()
        {
            if (this.list.Count == 0U)
            {
                this.SetDone();
            }
        }

        private LinkedEntityList list;
    }
}
