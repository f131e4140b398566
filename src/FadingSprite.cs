/// <summary>
/// Sprite that rises by speed units each update and is drawn with an alpha equal to its remaining
/// lifeTime. It ends when lifeTime, which drops by fadeRate each update, goes below zero, or when
/// it has risen above y -64.
/// </summary>
class FadingSprite : Actor {
    protected ECvec position;
    protected float speed;
    protected float scale;
    protected Ids.CellKind spriteCell;
    protected float lifeTime;
    protected float fadeRate;
    public FadingSprite(Ids.CellKind cell, float x, float y, float riseSpeed, float drawScale, float life, float fade, int priority) : base(priority)
    {
        VecMath.Set(out position, x, y, 0f);
        speed = riseSpeed;
        scale = drawScale;
        spriteCell = cell;
        lifeTime = life;
        fadeRate = fade;
    }
    ~FadingSprite()
    {
    }
    public override bool Update()
    {
        // lifeTime also serves as alpha. A life of 1 with a fade of 0.05 gives about 20 visible
        // updates before it goes negative.
        lifeTime -= fadeRate;
        if (lifeTime < 0f) {
            return false;
        }
        if (position.Y < -64f) {
            return false;
        }
        position.Y -= speed;
        return true;
    }
    public override void Draw()
    {
        CellSprites.DrawCell(spriteCell, position, scale, new Microsoft.Xna.Framework.Color(1f, 1f, 1f, lifeTime));
    }
    public override void LateUpdate()
    {
    }
}
