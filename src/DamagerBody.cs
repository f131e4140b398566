/*
 * Tracks damage-dealing bodies in two static doubly linked lists indexed by bucket. Each body
 * stores position, speed, velocity and level as plain fields and starts inactive with zero
 * vectors. It forwards hit-test begin and end, and OnHit, to its IENDamager owner. InitBuckets
 * must be called before the first constructor, since the constructor reads the bucket array.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
class DamagerBody
{
    public enum State
    {
        Idle = 0,
        Moving = 1,
        Spent = 2,
    }

    private bool active;
    private ECvec position;
    private float speed;
    private ECvec velocity;
    private int level;
    private static DamagerBody[] buckets;
    private IENDamager damager;
    private uint bucket;
    private DamagerBody prev;
    private DamagerBody next;
    /// <summary>
    /// bucketIndex must be 0 or 1. The body is pushed onto the head of that list, so iteration from
    /// GetBucket visits the newest body first.
    /// </summary>
    public DamagerBody(IENDamager owner, uint bucketIndex)
    {
        this.damager = owner;
        this.bucket = bucketIndex;
        this.active = false;
        this.prev = null;
        this.next = DamagerBody.buckets[this.bucket];
        DamagerBody.buckets[this.bucket] = this;
        if (this.next != null)
        {
            this.next.prev = this;
        }
        this.position = VecMath.GetZero();
        this.speed = 0f;
        this.velocity = VecMath.GetZero();
        this.level = 0;
    }
    /// <summary>
    /// Removes the body in constant time by rewiring its neighbours. For the head, it updates the
    /// static bucket slot instead of a prev link.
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
            DamagerBody.buckets[this.bucket] = this.next;
        }
    }
    public void BeginHitTest()
    {
        this.damager.BeginHitTest();
    }
    public void EndHitTest()
    {
        this.damager.EndHitTest();
    }
    public void OnHit()
    {
        this.damager.OnHit();
    }
    public bool IsActive
    {
        get
        {
            return this.active;
        }
        set
        {
            this.active = value;
        }
    }
    public ECvec Position
    {
        get
        {
            return this.position;
        }
        set
        {
            this.position = value;
        }
    }
    public float Speed
    {
        get
        {
            return this.speed;
        }
        set
        {
            this.speed = value;
        }
    }
    public ECvec Velocity
    {
        get
        {
            return this.velocity;
        }
        set
        {
            this.velocity = value;
        }
    }
    public int Level
    {
        get
        {
            return this.level;
        }
        set
        {
            this.level = value;
        }
    }
    public static void InitBuckets()
    {
        DamagerBody.buckets = new DamagerBody[2];
        for (int i = 0; i < 2; i++)
        {
            DamagerBody.buckets[i] = null;
        }
    }
    /// <summary>
    /// Unlinks bodies until each list is empty, then drops the array, so InitBuckets must run again
    /// before new bodies are made.
    /// </summary>
    public static void ClearBuckets()
    {
        for (int i = 0; i < 2; i++)
        {
            while (DamagerBody.buckets[i] != null)
            {
                DamagerBody.buckets[i].Unlink();
            }
        }
        DamagerBody.buckets = null;
    }
    public DamagerBody GetNext()
    {
        return this.next;
    }
    /// <summary>
    /// Returns null for an empty bucket; an index outside 0 to 1 throws.
    /// </summary>
    public static DamagerBody GetBucket(uint index)
    {
        return DamagerBody.buckets[index];
    }
}
