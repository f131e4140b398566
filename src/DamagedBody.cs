/*
 * A DamagedBody pushes itself onto the head of its bucket's list when constructed and splices
 * itself out in Unlink. Hit-test calls are forwarded to the IENDamaged owner. Callers walk a list
 * by calling GetBucket and then GetNext until it returns null. InitBuckets must run before any
 * body is constructed, because the constructor reads the static array.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
/// <summary>
/// Same intrusive bucket scheme as DamagerBody, but with three buckets holding hittable targets.
/// </summary>
class DamagedBody
{
    public enum Kind
    {
        Kind0 = 0,
        Kind1 = 1,
        Kind2 = 2,
        Kind3 = 3,
    }

    protected bool isHittable;
    private static DamagedBody[] buckets;
    private IENDamaged damaged;
    private uint bucket;
    private DamagedBody prev;
    private DamagedBody next;
    /// <summary>
    /// bucketIndex must be 0 to 2. The new body becomes the head, and the old head's prev points
    /// back to it.
    /// </summary>
    public DamagedBody(IENDamaged owner, uint bucketIndex)
    {
        this.damaged = owner;
        this.bucket = bucketIndex;
        this.isHittable = false;
        this.prev = null;
        this.next = DamagedBody.buckets[this.bucket];
        DamagedBody.buckets[this.bucket] = this;
        if (this.next != null)
        {
            this.next.prev = this;
        }
    }
    public void Unlink()
    {
        if (this.next != null)
        {
            this.next.prev = this.prev;
        }
        // A null prev means this body is the head, so the bucket slot moves on to next. The body's
        // own prev and next fields are left unchanged.
        if (this.prev != null)
        {
            this.prev.next = this.next;
        }
        else
        {
            DamagedBody.buckets[this.bucket] = this.next;
        }
    }
    public void BeginHitTest()
    {
        this.damaged.BeginHitTest();
    }
    public void EndHitTest()
    {
        this.damaged.EndHitTest();
    }
    /// <summary>
    /// The result comes straight from the owner's TryHit for this bullet.
    /// </summary>
    public bool CanHit(DamagerBody bullet)
    {
        return this.damaged.TryHit(bullet);
    }
    public bool IsHittable
    {
        get
        {
            return this.isHittable;
        }
        set
        {
            this.isHittable = value;
        }
    }
    public static void InitBuckets()
    {
        DamagedBody.buckets = new DamagedBody[3];
        for (int i = 0; i < 3; i++)
        {
            DamagedBody.buckets[i] = null;
        }
    }
    public static void ClearBuckets()
    {
        for (int i = 0; i < 3; i++)
        {
            // Each Unlink removes the current head, so the loop runs until the list is empty.
            while (DamagedBody.buckets[i] != null)
            {
                DamagedBody.buckets[i].Unlink();
            }
        }
        DamagedBody.buckets = null;
    }
    public DamagedBody GetNext()
    {
        return this.next;
    }
    public static DamagedBody GetBucket(uint index)
    {
        return DamagedBody.buckets[index];
    }
}
