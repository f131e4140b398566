/// <summary>
/// Short explosion animation that shows frame cells 111 to 114, each for four updates. Update
/// returns false when the cell would pass 114.
/// </summary>
class Explosion : Actor {
    private const float HeightOffset = 11f;
    protected ECvec position;
    protected float scale;
    protected Ids.CellKind frameCell;
    protected int frameTimer;
    public Explosion(ECvec at, float size) : base(12) {
        position = at;
        scale = size;
        // The drawn point is raised by 11 units per unit of scale, so a blast at scale 2 sits 22
        // units above the given point.
        position.Y -= HeightOffset * scale;
        frameCell = (Ids.CellKind)111;
        frameTimer = 0;
    }
    ~Explosion()
    {
    }
    public override bool Update()
    {
        if ((frameTimer += 1) >= 4) {
            frameCell = (Ids.CellKind)((int)frameCell + 1);
            frameTimer = 0;
            if ((int)frameCell > 114) {
                return false;
            }
        }
        return true;
    }
    public override void Draw()
    {
        CellSprites.DrawCell(frameCell, position, scale, Microsoft.Xna.Framework.Color.White);
    }
}
