using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
/// <summary>
/// Same intrusive bucket scheme as Bullet2, but with three buckets holding hittable targets.
/// </summary>
class Target2
{
    public enum Kind
    {
        Kind0 = 0,
        Kind1 = 1,
        Kind2 = 2,
        Kind3 = 3,
    }

    protected bool isHittable;
    private static Target2[] buckets;
    private IENDamaged damaged;
    private uint bucket;
    private Target2 prev;
    private Target2 next;
    /// <summary>
    /// New targets start not hittable and are pushed onto the front of their bucket list.
    /// </summary>
    public Target2(IENDamaged owner, uint bucketIndex)
    {
        this.damaged = owner;
        this.bucket = bucketIndex;
        this.isHittable = false;
        this.prev = null;
        // Throws if InitBuckets has not run or bucketIndex is 3 or more.
        this.next = Target2.buckets[this.bucket];
        Target2.buckets[this.bucket] = this;
        if (this.next != null)
        {
            this.next.prev = this;
        }
    }
    /// <summary>
    /// Removes this target from its bucket. Its own links stay intact, so a walk can still call
    /// GetNext after it.
    /// </summary>
    public void Unlink()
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
            Target2.buckets[this.bucket] = this.next;
        }
    }
    public void OnCreated()
    {
        this.damaged.OnDamageTaken();
    }
    public void OnTicked()
    {
        this.damaged.OnDeath();
    }
    /// <summary>
    /// The hit decision is left entirely to the owner's TryHit.
    /// </summary>
    public bool CanHit(Bullet2 bullet)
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
        Target2.buckets = new Target2[3];
        for (int i = 0; i < 3; i++)
        {
            Target2.buckets[i] = null;
        }
    }
    /// <summary>
    /// Empties all three buckets, then drops the array; InitBuckets is needed before reuse.
    /// </summary>
    public static void ClearBuckets()
    {
        for (int i = 0; i < 3; i++)
        {
            while (Target2.buckets[i] != null)
            {
                Target2.buckets[i].Unlink();
            }
        }
        Target2.buckets = null;
    }
    public Target2 GetNext()
    {
        return this.next;
    }
    public static Target2 GetBucket(uint index)
    {
        return Target2.buckets[index];
    }
}
