/*
 * An enemy that sweeps across the screen twice while bobbing and hopping from time to time, then
 * leaves through one side. Its horizontal target moves 2 units per tick, and the position eases
 * toward it. TryHit sets a bool hit flag during collision testing, and Update consumes it; the
 * third hit destroys the enemy for score, debris and items. The constructor raises the session
 * enemy count and Remove lowers it, so the two must stay paired.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

class WaveEnemy : Actor, IENDamaged, IWGHanged
{
    //WGに入るまでの猶予の半径
    private const int GraceRadius = 150;
    //出現してくる回数
    private const int AppearCount = 3;
    //停止
    private const int StopCount = 3;
    //ENと接触可能であることを示す半径
    private const float ContactRadius = 32f;
    //ENにWGが近づくスピード
    private const float ApproachSpeed = 2f;

    private DamagedBody target;
    private TargetList targetList;
    
    protected ECvec position;

    /// <summary>
    /// X目標値
    /// </summary>
    protected float targetX;

    /// <summary>
    /// 初期化時のY座標
    /// </summary>
    protected float baseY;
		
    /// <summary>
    /// 最小Y目標値
    /// </summary>
    protected float startY;
		
    /// <summary>
    /// 現在の段階を示す
    /// </summary>
    protected int phase;
		
    protected int phaseTicks;
		
    protected float verticalVelocity;

    protected int mode;

    protected Ids.CellKind leftCell;
    protected Ids.CellKind rightCell;

    /// <summary>
    /// 現在表示するテクスチャ
    /// </summary>
    protected Ids.CellKind currentCell;
		
    protected float angle;

    protected BulletPatternRunner trail;

    protected int lives;
    protected bool hit;

    public WaveEnemy(ref ECvec param) : base(5)
    {
        target = new DamagedBody(this, 1u);
        targetList = new TargetList(this);

        trail = new BulletPatternRunner();

        //敵数加算
        SessionLocator.Current().EnemyCount += 1;

        position = param;

        //X目標値保持(1度のみ)
        targetX = position.X;

        //Y目標値保持(1度のみ)
        baseY = position.Y;

        //開始Y座標(1度のみ)
        startY = position.Y;

        //段階
        phase = 0;

        phaseTicks = 0;

        verticalVelocity = 0;

        // A spawn in the right half (x above 320) uses modes 0 to 2, which sweep left, then right,
        // then left to exit. Otherwise modes 10 to 12 mirror that path and exit to the right.
        if (position.X > 320f)
        {
            mode = 0;
        }
        else
        {
            mode = 10;
        }

        leftCell = Ids.CellKind.Cell92;
        rightCell = Ids.CellKind.Cell93;

        // Both checks run in order, so a value over 200 ends on cells 96 and 97 even though the
        // first check also passed.
        if (SessionLocator.Current().GetDepth() > 100)
        {
            leftCell = Ids.CellKind.Cell94;
            rightCell = Ids.CellKind.Cell95;
        }
        if (SessionLocator.Current().GetDepth() > 200)
        {
            leftCell = Ids.CellKind.Cell96;
            rightCell = Ids.CellKind.Cell97;
        }

        currentCell = leftCell;

        angle = 0;

        //コリジョン初期化
        trail.Begin(2, 64);

        //HP
        lives = AppearCount;

        hit = false;

        target.IsHittable = true;
    }

    ~WaveEnemy()
    {
    }

    public override void Remove()
    {
        // Unlinks from both collision lists and lowers the enemy count raised in the constructor
        // before the base removal.
        target.Unlink();

        targetList.Unlink();

        //敵数減算
        SessionLocator.Current().EnemyCount -= 1;

        base.Remove();
    }

    public override bool Update()
    {
        // hit is a bool, so any number of hits within one test pass costs a single life.
        if (hit)
        {
            //貰った
            lives--;
            hit = false;

            // On death the burst and item ring are spawned from the current position before the
            // actor reports false and is dropped.
            if (lives <= 0)
            {
                //ここにお肉スポーン処理
                Debris.FireBurst(ref position, 0.7f, 8);
                ExpItem.SpawnRings(ref position, 3);

                //破壊摘出
                SessionLocator.Current().AddScore(150);

                SoundManager.Request(SoundManager.SoundEffect.Bomb);

                return false;
            }
        }

        float x;

        //横移動
        switch (mode)
        {
            case 0:
                // A target starting at 400 drops by 2 per tick and falls below 80 after 161 ticks
                // (400 - 322 = 78).
                targetX -= ApproachSpeed;
                if (targetX < 80)
                {
                    mode++;
                }
                break;
            case 1:
                targetX += ApproachSpeed;
                if (targetX > 560)
                {
                    mode++;
                }
                break;
            case 2:
                targetX -= ApproachSpeed;

                //画面外に消えるまで移動
                if (position.X < -32)
                {
                    // Exit checks use the real position, not the target, so the enemy leaves only
                    // once it has eased 32 units past the edge.
                    return false;
                }
                break;
            case 10:
                targetX += ApproachSpeed;

                if (targetX > 560)
                {
                    mode++;
                }
                break;
            case 11:
                targetX -= ApproachSpeed;
                if (targetX < 80)
                {
                    mode++;
                }
                break;
            case 12:
                targetX += ApproachSpeed;

                if (position.X > 640 + 32)
                {
                    return false;
                }
                break;
        }

        //縦移動
        switch (phase)
        {
            //上下に揺れる
            case 0:
                // Bobs 2 units around baseY. After 180 ticks (720 * 0.25) it launches with a
                // vertical velocity of -10.
                position.Y = (baseY + VecMath.Sin(angle) * 2f);
                angle += MathConstants.PiOver12;

                if (++phaseTicks >= (720 * 0.25f))
                {
                    verticalVelocity = -10;
                    phase++;
                }

                break;
            //上に戻る
            case 1:
                // Velocity grows by 0.2 per tick, so it reaches zero after 50 ticks, about 255
                // units from the start. The enemy passes startY again after about 100 ticks, and
                // the bob restarts.
                position.Y = position.Y + verticalVelocity;

                verticalVelocity += 0.2f;
                
                if (position.Y > startY)
                {
                    phaseTicks = 0;
                    phase = 0;
                }
                break;
        }

        x = targetX - position.X;
        // Covers 1/32 of the gap to the target on each tick, so a gap of 64 moves it 2 units.
        position.X = position.X + (x * 0.5f / 16.0f);

        // Faces right while the target lies to the right, and left otherwise.
        if (x > 0)
        {
            currentCell = rightCell;
        }
        else
        {
            currentCell = leftCell;
        }

        trail.UpdatePattern(ref position, 0);

        return true;
    }

    public override void Draw()
    {
        CellSprites.DrawCell(currentCell, position, 2f, Color.White);
    }

    public void BeginHitTest()
    {
        hit = false;
    }
    
    public void EndHitTest()
    {
    }

    public bool TryHit(DamagerBody shot)
    {
        ECvec offset = ECvec.Subtract(shot.Position, position);

        float distance = VecMath.SqrLength(ref offset);

        // Comparing squared distances avoids a square root. A shot with speed 8 hits within 40
        // units, that is, at a squared distance below 1600.
        float radius = VecMath.Square(ContactRadius + shot.Speed);

        if (distance < radius)
        {
            hit = true;
            return true;
        }

        return false;
    }

    public ECvec GetPosition()
    {
        return position;
    }

    public float GetRadius()
    {
        // This value is separate from the 32-unit ContactRadius that TryHit uses.
        return 16f;
    }
}
