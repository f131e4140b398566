/*
 * Counts references on objects that also sit in one static doubly linked list. A new object starts
 * with one reference and is pushed at the head. Release takes it out of the list when its count
 * falls to zero, and ReleaseAll unlinks every object whatever its count.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
class RefCounted
{
    private int refCount;
    private static RefCounted head;
    private static int count;
    private RefCounted next;
    private RefCounted prev;
    public RefCounted()
    {
        this.refCount = 1;
        this.next = RefCounted.head;
        this.prev = null;
        RefCounted.head = this;
        if (this.next != null)
        {
            this.next.prev = this;
        }
        RefCounted.count++;
    }
    private void Unlink()
    {
        if (this.next != null)
        {
            this.next.prev = this.prev;
        }
        if (this.prev != null)
        {
            this.prev.next = this.next;
        }
        else
        {
            RefCounted.head = this.next;
        }
        RefCounted.count--;
    }
    public static void AddRef(RefCounted item)
    {
        item.refCount++;
    }
    public static void Release(RefCounted item)
    {
        item.refCount--;
        // Only the step to exactly zero unlinks, so an extra Release does not unlink the object a
        // second time.
        if (item.refCount == 0)
        {
            item.Unlink();
        }
    }
    public static int GetCount()
    {
        return RefCounted.count;
    }
    /// <summary>
    /// Drops the head and the count without touching the objects' own links.
    /// </summary>
    public static void Reset()
    {
        RefCounted.head = null;
        RefCounted.count = 0;
    }
    public static void ReleaseAll()
    {
        while (RefCounted.head != null)
        {
            RefCounted.head.Unlink();
        }
    }
}
