/*
 * Holds the round state and the shared object machinery. Session keeps score, depth, lives and EX,
 * seeds the random source, and switches input recording or demo playback, and other code reaches
 * it through its static instance. Bullet and HitEffect are actors kept in per-layer linked lists
 * owned by Actor, which StateMachine walks for update and late update and whose bodies it
 * hit-tests in a fixed order. StateMachine also keeps static flags and a StateFactory for swapping
 * the current state, and its constructor resets the actor lists and body buckets that every actor
 * and body relies on. ECvec and VecMath supply the vector, scalar and random helpers.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

/// <summary>
/// Holds round state: score, depth, lives and EX, and the player position. A single instance is
/// reached through Instance() and SessionLocator.Current().
/// </summary>
class Session
{
    public const float ScrollSpeedBase = 0.5f;
    public const float DepthStep = 64f;
    public const uint MaxScore = 99999999u;
    public const int InitialNextExp = 50;
    public const int MaxDepth = 9999;
    public const int InitialLife = 3;
    public const int MaxLife = 20;
    public const int MaxCounter = 9999;
    protected uint score;
    protected int depth;
    protected int exp;
    protected int nextExp;
    /// <summary>
    /// Throttles the hit sound in AddExp. It is set to 3 there and lowered only by
    /// TickSoundCooldown.
    /// </summary>
    protected int soundCooldown;
    protected int life;
    protected float scrollSpeed;
    protected float scrollAccumulator;
    protected ECvec playerPosition;
    protected bool canCollect;
    protected bool isPlaying;
    protected bool isGameOver;
    protected ECvec trackerPosition;
    protected bool trackerInReach;
    protected bool dropTracker;
    protected int enemyCount;
    protected int spawnerCount;
    protected int bossCount;
    protected bool isDemo;
    protected Color clearColor;
    /// <summary>
    /// Created together with the session and closed by Release.
    /// </summary>
    protected WGScoreTable scoreTable;
    public Session()
    {
        // The static instance always points at the newest Session, so building another one
        // replaces it without releasing the first.
        instance = this;
        scoreTable = new WGScoreTable();
        Reset();
    }
    public void Release()
    {
        // After this, Instance and SessionLocator.Current return null until a new Session is
        // built.
        scoreTable.Close();
        instance = null;
    }
    ~Session()
    {
    }
    /// <summary>
    /// This leaves life and nextExp at 0. StartRound sets the playable starting values.
    /// </summary>
    private void Reset()
    {
        score = 0u;
        depth = 0;
        exp = 0;
        nextExp = 0;
        soundCooldown = 0;
        life = 0;
        scrollSpeed = ScrollSpeedBase;
        scrollAccumulator = 0f;
        playerPosition = VectorFactory.CreateZero();
        canCollect = true;
        isPlaying = true;
        isGameOver = false;
        trackerPosition = VectorFactory.CreateZero();
        trackerInReach = false;
        dropTracker = false;
        enemyCount = 0;
        spawnerCount = 0;
        bossCount = 0;
        isDemo = false;
        clearColor = new Color(0, 0, 0, 0);
    }
    /// <summary>
    /// Sets every field that Reset sets, but with playable lives and EX threshold and the given
    /// demo flag, then seeds the random source and sets up the input recorder.
    /// </summary>
    public void StartRound(bool demo)
    {
        score = 0u;
        depth = 0;
        exp = 0;
        // A life is gained after 50 EX, starting from 3 lives.
        nextExp = InitialNextExp;
        soundCooldown = 0;
        life = InitialLife;
        scrollSpeed = ScrollSpeedBase;
        scrollAccumulator = 0f;
        playerPosition = VectorFactory.CreateZero();
        canCollect = true;
        isPlaying = true;
        isGameOver = false;
        trackerPosition = VectorFactory.CreateZero();
        trackerInReach = false;
        dropTracker = false;
        enemyCount = 0;
        spawnerCount = 0;
        bossCount = 0;
        isDemo = demo;
        // The seed is the same constant every round, so whatever sequence RandomSeeder controls
        // restarts identically each time.
        RandomSeeder.SeedRandom(920u);
        if (isDemo)
        {
            // A demo round replays the embedded track instead of recording.
            InputRecorder.GetInstance().SetRecording(false);
            LoadTrack();
        }
        else
        {
            InputRecorder.GetInstance().SetRecording(true);
        }
        // Both branches start at the beginning of the buffer, for recording and for playback
        // alike.
        InputRecorder.GetInstance().ResetBufferPosition();
    }
    protected void LoadTrack()
    {
        // The embedded track is decoded from base64 and then decompressed, and the result becomes
        // the recorder's buffer; StartRound resets its position after this call.
        InputRecorder.GetInstance().LoadBuffer(ByteCodec.Decompress(ByteCodec.FromBase64(demoTrack)));
    }
    public void Finish()
    {
        // A demo round never recorded anything, so only a player round stops recording and packs
        // what it captured.
        if (!isDemo)
        {
            InputRecorder.GetInstance().SetRecording(false);
            PackInput();
        }
    }
    public void AddScore(int points)
    {
        // The factor uses integer division. Depth 0 to 9 gives 1x, 10 to 19 gives 2x, and 15
        // gives (15+10)/10 = 2. The score is then capped at 99999999.
        score = (uint)(score + points * ((depth + 10) / 10));
        if (score > MaxScore)
        {
            score = MaxScore;
        }
    }
    public uint GetScore()
    {
        return score;
    }
    public int GetDepth()
    {
        return depth;
    }
    public void AddExp()
    {
        // This check runs even after game over. The sound repeats only after TickSoundCooldown has
        // brought soundCooldown back to 0 or below; it starts at 3.
        if (soundCooldown <= 0)
        {
            SoundManager.Request(SoundManager.SoundEffect.Hit);
            soundCooldown = 3;
        }
        if (isGameOver)
        {
            return;
        }
        exp++;
        if (exp >= nextExp)
        {
            exp = 0;
            // Each life takes 1.5 times more EX than the last, using integer division: 50, 75,
            // 112, 168 and so on, up to 9999.
            nextExp += nextExp / 2;
            if (nextExp > MaxCounter)
            {
                nextExp = MaxCounter;
            }
            life++;
            // Once 20 lives are reached, the LevelMax sound is requested again every time the
            // EX reaches the next mark.
            if (life > MaxLife)
            {
                life = MaxLife;
                SoundManager.Request(SoundManager.SoundEffect.LevelMax);
            }
        }
    }
    public int GetExp()
    {
        return exp;
    }
    public int GetNextExp()
    {
        return nextExp;
    }
    public void TickSoundCooldown()
    {
        // There is no lower bound here; AddExp only tests for 0 or below, so the value can keep
        // falling while no EX arrives.
        soundCooldown--;
    }
    public int Life
    {
        get
        {
            return life;
        }
        set
        {
            // The setter does not clamp, so only AddExp holds life to MaxLife.
            life = value;
        }
    }
    /// <summary>
    /// At a scroll speed of 0.5 per tick, the depth rises by 1 every 128 ticks. The leftover
    /// fraction is carried over rather than dropped, and the depth is capped at 9999.
    /// </summary>
    public void UpdateDepth()
    {
        if (isGameOver)
        {
            return;
        }
        scrollAccumulator += scrollSpeed;
        if (scrollAccumulator >= DepthStep)
        {
            scrollAccumulator -= DepthStep;
            depth++;
            if (depth > MaxDepth)
            {
                depth = MaxDepth;
            }
        }
    }
    public float GetScrollSpeed()
    {
        return scrollSpeed;
    }
    public ECvec PlayerPosition
    {
        get
        {
            return playerPosition;
        }
        set
        {
            playerPosition = value;
        }
    }
    public bool CanCollect
    {
        get
        {
            return canCollect;
        }
        set
        {
            canCollect = value;
        }
    }
    public bool IsPlaying
    {
        get
        {
            return isPlaying;
        }
        set
        {
            isPlaying = value;
        }
    }
    public bool IsGameOver
    {
        get
        {
            return isGameOver;
        }
        set
        {
            isGameOver = value;
        }
    }
    public ECvec TrackerPosition
    {
        get
        {
            return trackerPosition;
        }
        set
        {
            trackerPosition = value;
        }
    }
    public bool TrackerInReach
    {
        get
        {
            return trackerInReach;
        }
        set
        {
            trackerInReach = value;
        }
    }
    public bool DropTracker
    {
        get
        {
            return dropTracker;
        }
        set
        {
            dropTracker = value;
        }
    }
    public int EnemyCount
    {
        get
        {
            return enemyCount;
        }
        set
        {
            enemyCount = value;
        }
    }
    public int SpawnerCount
    {
        get
        {
            return spawnerCount;
        }
        set
        {
            spawnerCount = value;
        }
    }
    public int BossCount
    {
        get
        {
            return bossCount;
        }
        set
        {
            bossCount = value;
        }
    }
    public bool IsDemo
    {
        get
        {
            return isDemo;
        }
        set
        {
            isDemo = value;
        }
    }
    public Color ClearColor
    {
        get
        {
            return clearColor;
        }
        set
        {
            clearColor = value;
        }
    }
    public WGScoreTable ScoreTable
    {
        get
        {
            return scoreTable;
        }
        set
        {
            scoreTable = value;
        }
    }
    /// <summary>
    /// Packs the first count recorded entries, where count is the recorder's current buffer
    /// position, into four bytes each with the lowest byte first; 258 becomes 2, 1, 0, 0.
    /// </summary>
    private void PackInput()
    {
        uint count = InputRecorder.GetInstance().GetBufferPosition();
        uint[] input = InputRecorder.GetInstance().GetInputBuffer();
        // A count of 0 gives an empty array and skips the loop.
        byte[] bytes = new byte[count * 4u];
        uint offset = 0u;
        for (uint index = 0u; index < count; index++)
        {
            uint value = input[index];
            bytes[offset++] = (byte)(value & 255u);
            bytes[offset++] = (byte)(value >> 8 & 255u);
            bytes[offset++] = (byte)(value >> 16 & 255u);
            bytes[offset++] = (byte)(value >> 24 & 255u);
        }
        ByteCodec.Unused(ByteCodec.Compress(bytes));
    }
    public static Session Instance()
    {
        return instance;
    }
    /// <summary>
    /// An embedded input track, held as base64 text of compressed data; LoadTrack is its only
    /// reader.
    /// </summary>
    private static string demoTrack = "7b0HYBxJliUmL23Ke39K9UrX4HShCIBgEyTYkEAQ7MGIzeaS7B1pRyMpqyqBymVWZV1mFkDM7Z28995777333nvvvfe6O51OJ/ff/z9cZmQBbPbOStrJniGAqsgfP358Hz8ifo3f4Nf4NT7o/+b5df5f8v/f6Ne4GefY/7/p5ze4xf9/WM9v8HP8/6HnNvP5Pv//wOfXvOn/v857/P/Xjfz/1/wh/P8247jp/z+L/dz6uc183/b/m57bvH+b/294bkOXX/M30P//2A/p/7/mN/D/24xr6P+3gf91/z/Q543Pb/A1//8+z2146TfS//8G3v/1GRrb1/r/rzPw/46+6r54I9xv6P/83IZeP5v/N89vEPm/99xmPDfahNvA+Cb+7/f5dfr13vvg5zZz8HP9f+8ZpMmvE/n/D9v2d/+/Cd9v8v/v0ffXet5njn6Dgf/f8oni3Z3L2/w/RhP//z92y///Bhv+r/h9nYffjeFlvhtqs+n77nc3/f9D3vX/H5O92/x/Ez7fBF4x2N5n7/XcRgbw/99gw/83PBtxvw0t3/f/N/VxE07/X///h4736753Ex7fBMxNsG/7/6+jUzf9/zfQ/98Gb/zftB/6/21g/H/h/+9D69vA+6b+P9Dnz/rz69zy/7/RrxHVsTfxx9d9bqTXJrl5n/8busf+/2O3+P9v0Pm/h+PXefjdIXzM97E2/nf+993Pb/P/Te9u+tz//01j+ZD/e/1+I89v8EP6f+y5Se6+gcen16/5a33D/7+h7+C5jZ7ZNO7btus8wfh/jQ7+7/v/GDzv/1/7+Q1u+f/3eG7CdeP/32PMG/9v9LT5/693w/+9fn+N7v+Hnt+g8//YZ+bzWz43jutD//8b9P//jcz7b/Ce/zfPbWSyI283jtH//28w8P/bvPuz8X/0/WOR/9+EU+wd/P/X/Jr/vw2u+v9v5LnFvH4jz2/wHv/HE5P3Tf//NTr0uQ19f81f49fYSPv3nI/o+5vg3+b/7/P+1+nv67zzG/ws/v82/Xf//3Vg3vTO0P9/7Gv8/9d8z//H8P0m//++/XXb3+ad2Lu3afN1+7kNrB/9//+///+xyP9v897Pk//3BGXo+Q3+P/T/oec2fus34cP+v+T//694bkPnH/1f/u8/v4H8/0Z/ZcP/Y/C+1v+HntuM6Tb/v+VzmzH3/v8bdP7/Y9/Q/3/NH/L/bzPWr/P/X+eW/9+Qf7nx/4n3/+58DPz/Rp6M/D8K69f45v/fe36D/x/8X5/bjP9Getz2uY1u+ND//0be/3+Dgf9HntuM2/6/Kyvm/7dZV3rftaYP/f9txvOz8f/f4D3/P/TObfq66f+36R///7Fb/v/X/Fn6v4fzBz+/wc/e/7/23Pjv/mz9P9Lvjc9vcLv/37rPm+Z50/+7sG76v//uj32D/9803k1j/yb+/8Po99f8Wf7/bXDw/n+r5zb2733/b57f4D3+7z+36eMb+P+N/ur7/v/X+Gb+f+PzG3zD/8dzC3p9rf/rc+O4fwP9v+/nd/9v2vx/+f+/xgf+/zax0s/G/2+D2zfx/99g4P+3efc2/x+CH/v/j93i/7/me/7/Njjq/298biN//2//f+e5DV1u9f9fZ+D/5vsP4fEh2O/7/9v09U3g+//h/wfPbzDw/1s8t+kr+P83MH8b4d0Gh+7/b6Onh/jkN/gG//9jv8bNeu5n6/+3oZP//5vg/dgt/t8d/2369f7/vs9tYP7o//8/+f+H2ocPefd94d7mvdvCMv+/IY8ZAPKeG/t8n///mgP/v827X/f/HzrvMTi3aX+b/38ITv6cvs97Q///Nb3/36b9pv//Bt/A/2/Rzzfx3Kafb+r/P9Tn17nh//pEcf0NNvz/x36W/v9r/hD/PzTuD/w/PzfRfcN83KaPjf+P6ZPb/r8D60OfG3H9f9P/b0GP/9///zf4Bv//a/6/6P8/dsv/b4JxG/p5/9/03Ob9jf/v4hb7/23gvO//fy7yIT/beZjfYOD/t3n3Q/8/1Lf+/32eG/t6j/8PPr9B//8Bvvj/TY9n795Lz/4G7/H/28D7urA/pJ8P+X+s/6H/e+/9UB6Sy1/j19P/b/Jvbvr/b/RrDOYbN9IGPHRDbNv7f8fWv88T9Dv0f7/dDf//OX0i87AR/1/zZ/H/Q33+sPF43///2Ib/3+b9rwv7m4D/of3/6P8//P//mu/3/5uUTbfJjf83OvQWfX/w/2+Dz23gfF3Yt+nvZ7v9bd75kP/7f5jnNvb66/z/N7jh//psxPe2tva27d63vw+Bhf//Bj+E///YLf4fwe1n/bkNj5j/4/kNNvz/azwb5+U267s/+v//K//PeOk8fpPPjbJs/v8hdEl+lv//G/x/6P+/xnv+/ybabvr/beDHdP9t9b8ZU/f/t3n3NnA+FO7X+P+Pnh89P3p+fjz/Dw==";
    /// <summary>
    /// Set by the constructor and cleared by Release, and null until a Session is built.
    /// </summary>
    private static Session instance = null;
}
/// <summary>
/// A thin accessor that returns the Session singleton, which may be null before construction or
/// after Release.
/// </summary>
class SessionLocator
{
    public static Session Current()
    {
        return Session.Instance();
    }
    public SessionLocator()
    {
    }
}
/// <summary>
/// A three-float vector passed by value. Its static helpers build results with the two-argument
/// constructor, so Add, Subtract, Scale and Divide all return Z = 0 whatever Z the inputs have;
/// Add((1,2,5),(1,1,1)) gives (2,3,0).
/// </summary>
struct ECvec
{
    public float X;
    public float Y;
    public float Z;
    public ECvec(float x, float y)
    {
        X = x;
        Y = y;
        Z = 0f;
    }
    public ECvec(float x, float y, float z)
    {
        X = x;
        Y = y;
        Z = z;
    }
    public static ECvec Add(ECvec left, ECvec right)
    {
        return new ECvec(left.X + right.X, left.Y + right.Y);
    }
    public static ECvec Subtract(ECvec left, ECvec right)
    {
        return new ECvec(left.X - right.X, left.Y - right.Y);
    }
    public static ECvec Scale(ECvec vector, float factor)
    {
        return new ECvec(vector.X * factor, vector.Y * factor);
    }
    public static ECvec Divide(ECvec vector, float divisor)
    {
        // Under float rules a divisor of 0 gives infinities or NaN rather than an exception.
        return new ECvec(vector.X / divisor, vector.Y / divisor);
    }
}
/// <summary>
/// An actor in layer 13 that moves in a straight line and owns a DamagerBody built around itself.
/// It leaves its layer once it is outside the play area, or on the update after a hit, when it
/// spawns a FrameAnimation.
/// </summary>
class Bullet : Actor, IENDamager
{
    /// <summary>
    /// Handed to the body as Speed only; the actor's own motion uses the velocity built from the
    /// constructor's speed argument.
    /// </summary>
    private const float DefaultSpeed = 4f;
    private DamagerBody body;
    protected Bullet.BulletKind kind;
    protected ECvec position;
    protected float angle;
    protected ECvec velocity;
    protected Ids.CellKind frame;
    protected int animTicks;
    /// <summary>
    /// OnHit sets this during a hit pass and the next Update reads it; BeginHitTest clears it at
    /// the start of each pass.
    /// </summary>
    protected bool shouldSplit;
    public Bullet(int kindValue, ref ECvec startPosition, float startAngle, float speed) : base((int)Actor.LayerId.Layer13)
    {
        body = new DamagerBody(this, 1u);
        kind = (BulletKind)kindValue;
        position = startPosition;
        angle = startAngle;
        // Velocity is built from the angle before Aimed bullets reset angle to 0, so an Aimed
        // bullet still travels along startAngle but is drawn unrotated.
        VecMath.Set(out velocity, -VecMath.Sin(angle) * speed, VecMath.Cos(angle) * speed, 0f);
        if (kind == BulletKind.Aimed)
        {
            angle = 0f;
        }
        switch (kind)
        {
            case BulletKind.Aimed:
                frame = Ids.CellKind.Cell41;
                break;
            case BulletKind.Ring:
                frame = Ids.CellKind.Cell43;
                break;
        }
        animTicks = 0;
        shouldSplit = false;
        body.IsActive = true;
        body.Position = position;
        body.Speed = DefaultSpeed;
        body.Velocity = velocity;
        body.Level = 1;
    }
    public override void Remove()
    {
        // Unlinks the body before the actor leaves its layer list. This runs both from
        // UpdateLayer, when Update returns false, and from Actor.ClearAll.
        body.Unlink();
        body = null;
        base.Remove();
    }
    ~Bullet()
    {
    }
    public override bool Update()
    {
        switch (kind)
        {
            case BulletKind.Aimed:
                // animTicks >> 3 & 1 flips every 8 ticks, so Aimed alternates between Cell41 and
                // the next cell; Ring uses >> 1 and flips every 2 ticks between Cell43 and the
                // next.
                frame = Ids.CellKind.Cell41 + (animTicks >> 3 & 1);
                break;
            case BulletKind.Ring:
                frame = Ids.CellKind.Cell43 + (animTicks >> 1 & 1);
                break;
        }
        animTicks++;
        // A hit from the last hit pass ends the bullet here. It spawns a FrameAnimation moving at
        // half the velocity and returns false, which makes UpdateLayer remove it.
        if (shouldSplit)
        {
            ECvec splitVelocity;
            VecMath.ScaleTo(0.5f, velocity, out splitVelocity);
            new FrameAnimation((int)kind, ref position, ref splitVelocity);
            return false;
        }
        // Bounds are checked before the move, with an 8-unit margin around 0 to 640 by 0 to 480; a
        // bullet outside them is removed without a last step.
        if (position.X < -8f || position.X > 648f || position.Y < -8f || position.Y > 488f)
        {
            return false;
        }
        // The body keeps the old position until BeginHitTest copies this one in at the next hit
        // pass.
        position = ECvec.Add(position, velocity);
        return true;
    }
    public override void Draw()
    {
        // Drawn at scale 2 with the stored angle, which is 0 for Aimed bullets.
        CellSprites.DrawCellAt(frame, position, angle, 2f, Color.White);
    }
    public void BeginHitTest()
    {
        shouldSplit = false;
        body.Position = position;
    }
    public void EndHitTest()
    {
    }
    public void OnHit()
    {
        shouldSplit = true;
    }
    public enum BulletKind : int
    {
        Aimed = 0,
        Ring = 1,
        Spread = 2
    }
}
/// <summary>
/// A short-lived actor in layer 12 that shows Cell39 and then Cell40 at a fixed spot.
/// </summary>
class HitEffect : Actor
{
    protected ECvec origin;
    protected Ids.CellKind frame;
    protected int frameTicks;
    public HitEffect(ECvec at) : base((int)Actor.LayerId.Layer12)
    {
        origin = at;
        frame = Ids.CellKind.Cell39;
        frameTicks = 0;
    }
    ~HitEffect()
    {
    }
    public override bool Update()
    {
        // The frame advances on every second update, and the fourth update steps past Cell40 and
        // returns false, so the effect lasts four updates.
        if (++frameTicks >= 2)
        {
            frame++;
            frameTicks = 0;
            if (frame > Ids.CellKind.Cell40)
            {
                return false;
            }
        }
        return true;
    }
    public override void Draw()
    {
        CellSprites.DrawCellAt(frame, origin, 0f, 2f, Color.White);
    }
}
/// <summary>
/// Static scalar, vector and random helpers over ECvec.
/// </summary>
class VecMath
{
    private static ECvec zero;
    private static ECvec right;
    private static ECvec left;
    private static ECvec up;
    private static ECvec down;
    /// <summary>
    /// This must run before the Get accessors are used; until then they return the default all-zero
    /// vector.
    /// </summary>
    public static void InitConstants()
    {
        zero = new ECvec(0f, 0f, 0f);
        right = new ECvec(1f, 0f, 0f);
        left = new ECvec(-1f, 0f, 0f);
        up = new ECvec(0f, 1f, 0f);
        down = new ECvec(0f, -1f, 0f);
    }
    public static float Abs(float value)
    {
        if (!(value < 0f))
        {
            return value;
        }
        return -value;
    }
    /// <summary>
    /// Returns 1 for 0, and -1 for NaN because the comparison fails.
    /// </summary>
    public static float Sign(float value)
    {
        if (!(value >= 0f))
        {
            return -1f;
        }
        return 1f;
    }
    public static float Clamp(float value, float min, float max)
    {
        if (value < min)
        {
            value = min;
        }
        if (value > max)
        {
            value = max;
        }
        return value;
    }
    /// <summary>
    /// This sets an upper bound only: Min(5, 3) is 3, and Min(-2, 3) stays -2.
    /// </summary>
    public static float Min(float value, float max)
    {
        if (value > max)
        {
            value = max;
        }
        return value;
    }
    public static void Set(out ECvec result, float x, float y, float z)
    {
        result.X = x;
        result.Y = y;
        result.Z = z;
    }
    public static void ScaleInPlace(float factor, ref ECvec vector)
    {
        vector.X = vector.X * factor;
        vector.Y = vector.Y * factor;
        vector.Z = vector.Z * factor;
    }
    public static void ScaleTo(float factor, ECvec vector, out ECvec result)
    {
        result.X = vector.X * factor;
        result.Y = vector.Y * factor;
        result.Z = vector.Z * factor;
    }
    public static float Length(ref ECvec vector)
    {
        return (float)Math.Sqrt(vector.X * vector.X + vector.Y * vector.Y + vector.Z * vector.Z);
    }
    public static ECvec GetZero()
    {
        return zero;
    }
    public static ECvec GetRight()
    {
        return right;
    }
    public static ECvec GetLeft()
    {
        return left;
    }
    public static ECvec GetUp()
    {
        return up;
    }
    public static ECvec GetDown()
    {
        return down;
    }
    public static float Sin(float value)
    {
        return (float)Math.Sin(value);
    }
    public static float Cos(float value)
    {
        return (float)Math.Cos(value);
    }
    public static float Atan2Angle(float y, float x)
    {
        return (float)Math.Atan2(y, x);
    }
    /// <summary>
    /// Every random helper here draws from GameHost.randomSource, so they share its sequence and
    /// whatever seeding it gets.
    /// </summary>
    public static float Random01()
    {
        return (float)GameHost.randomSource.NextDouble();
    }
    public static float RandomScaled(float scale)
    {
        return (float)GameHost.randomSource.NextDouble() * scale;
    }
    public static float RandomSigned()
    {
        // Maps a draw d to 2d - 1, so 0 gives -1, 0.5 gives 0 and 0.75 gives 0.5.
        return (float)GameHost.randomSource.NextDouble() * 2f - 1f;
    }
    public static float RandomSignedScaled(float scale)
    {
        return RandomSigned() * scale;
    }
    public static int RandomInt(int min, int max)
    {
        return GameHost.randomSource.Next(min, max);
    }
    /// <summary>
    /// With min 2, max 6 and a draw of 0.25, the result is 4 * 0.25 + 2 = 3.
    /// </summary>
    public static float RandomBetween(float min, float max)
    {
        return (max - min) * Random01() + min;
    }
    public static float DotRef(ref ECvec first, ref ECvec second)
    {
        return first.X * second.X + first.Y * second.Y + first.Z * second.Z;
    }
    public static float Dot(ECvec first, ECvec second)
    {
        return first.X * second.X + first.Y * second.Y + first.Z * second.Z;
    }
    public static void Cross(ECvec first, ECvec second, out ECvec result)
    {
        result.X = first.Y * second.Z - first.Z * second.Y;
        result.Y = first.Z * second.X - first.X * second.Z;
        result.Z = first.X * second.Y - first.Y * second.X;
    }
    /// <summary>
    /// A zero-length vector gives 1 / 0 = infinity and then 0 * infinity = NaN in every component.
    /// </summary>
    public static void Normalize(ref ECvec vector)
    {
        float factor = vector.X * vector.X + vector.Y * vector.Y + vector.Z * vector.Z;
        factor = 1f / (float)Math.Sqrt(factor);
        vector.X = vector.X * factor;
        vector.Y = vector.Y * factor;
        vector.Z = vector.Z * factor;
    }
    public static float SqrLength(ref ECvec vector)
    {
        return vector.X * vector.X + vector.Y * vector.Y + vector.Z * vector.Z;
    }
    public static float Square(float value)
    {
        return value * value;
    }
    public static float Inverse(float value)
    {
        return 1f / value;
    }
    /// <summary>
    /// This and the ref helpers below read only the matching component of each input before writing
    /// it, so result may be the same variable as first or second.
    /// </summary>
    public static void Add(ref ECvec first, ref ECvec second, ref ECvec result)
    {
        result.X = first.X + second.X;
        result.Y = first.Y + second.Y;
        result.Z = first.Z + second.Z;
    }
    /// <summary>
    /// MultiplyAdd scales first, while AddScaled scales second. With factor 2, first (1,0,0) and
    /// second (0,1,0), this gives (2,1,0) and AddScaled gives (1,2,0).
    /// </summary>
    public static void MultiplyAdd(float factor, ref ECvec first, ref ECvec second, ref ECvec result)
    {
        result.X = factor * first.X + second.X;
        result.Y = factor * first.Y + second.Y;
        result.Z = factor * first.Z + second.Z;
    }
    public static void AddScaled(ref ECvec first, float factor, ref ECvec second, ref ECvec result)
    {
        result.X = first.X + factor * second.X;
        result.Y = first.Y + factor * second.Y;
        result.Z = first.Z + factor * second.Z;
    }
    public static void Subtract(ref ECvec first, ref ECvec second, ref ECvec result)
    {
        result.X = first.X - second.X;
        result.Y = first.Y - second.Y;
        result.Z = first.Z - second.Z;
    }
    public static void MultiplyMinus(float factor, ref ECvec first, ref ECvec second, ref ECvec result)
    {
        result.X = factor * first.X - second.X;
        result.Y = factor * first.Y - second.Y;
        result.Z = factor * first.Z - second.Z;
    }
    public static void SubtractScaled(ref ECvec first, float factor, ref ECvec second, ref ECvec result)
    {
        result.X = first.X - factor * second.X;
        result.Y = first.Y - factor * second.Y;
        result.Z = first.Z - factor * second.Z;
    }
    public VecMath()
    {
    }
}
/// <summary>
/// An abstract base for game states, with static bookkeeping of the current state, the requested
/// state and the factory that builds states.
/// </summary>
abstract class StateMachine
{
    private const int NoState = -1;
    /// <summary>
    /// EnterRequested sets bit 1, which IsPrimed reads, and bit 2, which IsActive reads.
    /// RequestChange clears bit 2 alone, and ExitCurrent clears both.
    /// </summary>
    protected static uint stateFlags;
    protected static int requestedState;
    protected static int activeState;
    protected static StateMachine current;
    private static StateFactory factory;
    public abstract void Update();
    public abstract void LateUpdate();
    public abstract void HitTest();
    public abstract void Draw();
    public static void Setup(StateFactory stateFactory, int initialState)
    {
        stateFlags = 0u;
        requestedState = initialState;
        // Starts at -1, so it differs from any non-negative requested state until EnterRequested
        // runs.
        activeState = NoState;
        current = null;
        factory = stateFactory;
    }
    public static void ExitIfActive()
    {
        if (current != null)
        {
            ExitCurrent();
        }
    }
    public static void EnterRequested()
    {
        // Creating the state runs the StateMachine constructor, which resets the reference counts,
        // actor lists and body buckets before the new state fills them.
        current = factory.Create(requestedState);
        activeState = requestedState;
        BitOps.SetBits(ref stateFlags, 3u);
    }
    public static void ExitCurrent()
    {
        // current must not be null here, and ExitIfActive is the checked form. The base Shutdown
        // removes every actor and releases the reference-counted objects.
        current.Shutdown();
        stateFlags = 0u;
        current = null;
    }
    public static StateMachine GetCurrent()
    {
        return current;
    }
    public static void RequestState(int state)
    {
        requestedState = state;
    }
    public static bool IsPrimed()
    {
        if ((stateFlags & 1u) == 0u)
        {
            return false;
        }
        return true;
    }
    public static bool IsActive()
    {
        if ((stateFlags & 2u) == 0u)
        {
            return false;
        }
        return true;
    }
    public static int GetRequestedState()
    {
        return requestedState;
    }
    /// <summary>
    /// Clears only the active bit when a different state is pending; only EnterRequested makes
    /// activeState match the request.
    /// </summary>
    public void RequestChange()
    {
        if (requestedState != activeState)
        {
            BitOps.ClearBits(ref stateFlags, 2u);
        }
    }
    public void UpdateAll()
    {
        // Layers run in index order from 0 to 31, so layer 12 effects update before layer 13
        // bullets.
        for (int layer = 0; layer < 32; layer++)
        {
            Actor.UpdateLayer(layer);
        }
    }
    public void LateUpdateAll()
    {
        for (int layer = 0; layer < 32; layer++)
        {
            Actor.LateUpdateLayer(layer);
        }
    }
    /// <summary>
    /// The phase order matters. First every live body gets BeginHitTest. Then collisions are tested:
    /// bullet bucket 0 against target bucket 1, bullet bucket 1 against target bucket 0, and both
    /// bullet buckets against target bucket 2. Last, every live body gets EndHitTest.
    /// </summary>
    public void RunPhases()
    {
        DamagerBody bullet;
        DamagedBody target;
        uint bucket = 0u;
        for (; bucket < 2u; bucket++)
        {
            bullet = DamagerBody.GetBucket(bucket);
            for (; bullet != null; bullet = bullet.GetNext())
            {
                if (bullet.IsActive)
                {
                    bullet.BeginHitTest();
                }
            }
        }
        bucket = 0u;
        for (; bucket < 3u; bucket++)
        {
            target = DamagedBody.GetBucket(bucket);
            for (; target != null; target = target.GetNext())
            {
                if (target.IsHittable)
                {
                    target.BeginHitTest();
                }
            }
        }
        // OnHit is called once for each hittable target that CanHit accepts, so one bullet can get
        // several calls in a single pass.
        bullet = DamagerBody.GetBucket(0u);
        for (; bullet != null; bullet = bullet.GetNext())
        {
            if (bullet.IsActive)
            {
                target = DamagedBody.GetBucket(1u);
                for (; target != null; target = target.GetNext())
                {
                    if (target.IsHittable && target.CanHit(bullet))
                    {
                        bullet.OnHit();
                    }
                }
            }
        }
        bullet = DamagerBody.GetBucket(1u);
        for (; bullet != null; bullet = bullet.GetNext())
        {
            if (bullet.IsActive)
            {
                target = DamagedBody.GetBucket(0u);
                for (; target != null; target = target.GetNext())
                {
                    if (target.IsHittable && target.CanHit(bullet))
                    {
                        bullet.OnHit();
                    }
                }
            }
        }
        bullet = DamagerBody.GetBucket(0u);
        for (; bullet != null; bullet = bullet.GetNext())
        {
            if (bullet.IsActive)
            {
                target = DamagedBody.GetBucket(2u);
                for (; target != null; target = target.GetNext())
                {
                    if (target.IsHittable && target.CanHit(bullet))
                    {
                        bullet.OnHit();
                    }
                }
            }
        }
        bullet = DamagerBody.GetBucket(1u);
        for (; bullet != null; bullet = bullet.GetNext())
        {
            if (bullet.IsActive)
            {
                target = DamagedBody.GetBucket(2u);
                for (; target != null; target = target.GetNext())
                {
                    if (target.IsHittable && target.CanHit(bullet))
                    {
                        bullet.OnHit();
                    }
                }
            }
        }
        // The end calls use the same bucket ranges and flag checks as the begin calls.
        bucket = 0u;
        for (; bucket < 2u; bucket++)
        {
            bullet = DamagerBody.GetBucket(bucket);
            for (; bullet != null; bullet = bullet.GetNext())
            {
                if (bullet.IsActive)
                {
                    bullet.EndHitTest();
                }
            }
        }
        bucket = 0u;
        for (; bucket < 3u; bucket++)
        {
            target = DamagedBody.GetBucket(bucket);
            for (; target != null; target = target.GetNext())
            {
                if (target.IsHittable)
                {
                    target.EndHitTest();
                }
            }
        }
    }
    public StateMachine()
    {
        // Building any state replaces the shared static lists, which drops every actor and body
        // link made before it.
        RefCounted.Reset();
        Actor.InitLists();
        DamagerBody.InitBuckets();
        DamagedBody.InitBuckets();
    }
    ~StateMachine()
    {
    }
    public virtual void Shutdown()
    {
        // ClearAll sets the layer arrays to null, so no actor may be created until the next
        // StateMachine constructor calls InitLists again.
        Actor.ClearAll();
        RefCounted.ReleaseAll();
    }
    public enum StateKind : int
    {
        Idle = 0,
        Loading = 1,
        Playing = 2,
        Paused = 3,
        Finished = 4
    }
    public enum StateFlags : int
    {
        Ready = 1,
        Loading = 2,
        Active = 4,
        Locked = 8,
        ReadyLocked = 9
    }
}
abstract class StateFactory
{
    public abstract StateMachine Create(int state);
    protected StateFactory()
    {
    }
}
class BitOps
{
    public static void SetBits(ref uint flags, uint bits)
    {
        flags = flags | bits;
    }
    public static void ClearBits(ref uint flags, uint bits)
    {
        flags = flags & ~bits;
    }
    public BitOps()
    {
    }
}
/// <summary>
/// A base for objects kept in 32 doubly linked lists, one per layer, whose head and tail arrays are
/// shared statically.
/// </summary>
abstract class Actor
{
    private static Actor[] heads;
    private static Actor[] tails;
    /// <summary>
    /// Holds the next actor of the layer walk in progress. Remove moves it on when that actor is
    /// unlinked, so an Update may remove itself or the next actor without breaking the walk.
    /// </summary>
    private static Actor cursor;
    private int layer;
    private Actor nextActor;
    private Actor previousActor;
    public abstract bool Update();
    public abstract void Draw();
    public Actor(int layerIndex)
    {
        layer = layerIndex;
        nextActor = null;
        // A new actor goes to the tail of its layer. InitLists must have run first, since heads
        // and tails are null before it and after ClearAll.
        previousActor = tails[layer];
        if (heads[layer] == null)
        {
            heads[layer] = this;
        }
        if (tails[layer] != null)
        {
            tails[layer].nextActor = this;
        }
        tails[layer] = this;
    }
    public virtual void Remove()
    {
        // If a layer walk was about to visit this actor, the walk moves on to its successor.
        if (cursor == this)
        {
            cursor = nextActor;
        }
        if (tails[layer] == this)
        {
            tails[layer] = previousActor;
        }
        if (heads[layer] == this)
        {
            heads[layer] = nextActor;
        }
        if (nextActor != null)
        {
            nextActor.previousActor = previousActor;
        }
        if (previousActor != null)
        {
            previousActor.nextActor = nextActor;
        }
    }
    public virtual void LateUpdate()
    {
    }
    public virtual void Cancel()
    {
    }
    public virtual void Notify(int message)
    {
    }
    public static void InitLists()
    {
        heads = new Actor[32];
        tails = new Actor[32];
        for (uint index = 0u; index < 32u; index++)
        {
            heads[index] = null;
            tails[index] = null;
        }
        cursor = null;
    }
    public static void ClearAll()
    {
        cursor = null;
        for (uint index = 0u; index < 32u; index++)
        {
            // Remove moves heads[index] to the next actor, so the loop ends when the layer is
            // empty; an override of Remove must still call base.Remove for this to end.
            while (heads[index] != null)
            {
                heads[index].Remove();
            }
        }
        heads = null;
        tails = null;
    }
    public static void CancelLayer(int layerIndex)
    {
        for (Actor actor = heads[layerIndex]; actor != null; actor = cursor)
        {
            cursor = actor.Next();
            actor.Cancel();
        }
    }
    public static void UpdateLayer(int layerIndex)
    {
        // The successor is saved in cursor before Update runs, so the actor can be unlinked during
        // the call; a false result removes it.
        for (Actor actor = heads[layerIndex]; actor != null; actor = cursor)
        {
            cursor = actor.Next();
            if (!actor.Update())
            {
                actor.Remove();
            }
        }
    }
    public static void LateUpdateLayer(int layerIndex)
    {
        for (Actor actor = heads[layerIndex]; actor != null; actor = cursor)
        {
            cursor = actor.Next();
            actor.LateUpdate();
        }
    }
    public static void DrawLayer(int layerIndex)
    {
        for (Actor actor = heads[layerIndex]; actor != null; actor = cursor)
        {
            cursor = actor.Next();
            actor.Draw();
        }
    }
    public static void NotifyLayer(int layerIndex, int message)
    {
        for (Actor actor = heads[layerIndex]; actor != null; actor = cursor)
        {
            cursor = actor.Next();
            actor.Notify(message);
        }
    }
    public static Actor FirstInLayer(int layerIndex)
    {
        // Returns null for an empty layer.
        return heads[layerIndex];
    }
    public static Actor LastInLayer(int layerIndex)
    {
        return tails[layerIndex];
    }
    public Actor Next()
    {
        return nextActor;
    }
    public Actor Previous()
    {
        return previousActor;
    }
    public enum LayerId : int
    {
        Layer0 = 0,
        Layer1 = 1,
        Layer2 = 2,
        Layer3 = 3,
        Layer4 = 4,
        Layer5 = 5,
        Layer6 = 6,
        Layer7 = 7,
        Layer8 = 8,
        Layer9 = 9,
        Layer10 = 10,
        Layer11 = 11,
        Layer12 = 12,
        Layer13 = 13,
        Layer14 = 14,
        Layer15 = 15,
        Layer16 = 16,
        Layer17 = 17,
        Layer18 = 18,
        Layer19 = 19,
        Layer20 = 20,
        Layer21 = 21,
        Layer22 = 22,
        Layer23 = 23,
        Layer24 = 24,
        Layer25 = 25,
        Layer26 = 26,
        Layer27 = 27,
        Layer28 = 28,
        Layer29 = 29,
        Layer30 = 30,
        Layer31 = 31,
        Layer32 = 32
    }
}
