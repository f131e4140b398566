/*
 * Plays a short animation that advances one CellKind every 4 updates, starting at NOCT_UP___ and
 * ending once it passes NOCT_LST___. While it runs it drifts 2 units per update along a direction
 * derived from its angle, the same way Bolt does.
 */
using static Ids;

class ExplosionEffect : Actor
{
  protected ECvec Position;
  protected float Speed;
  protected ECvec Step;
  protected CellKind Cell;
  protected int Frame;

  public ExplosionEffect(ref ECvec pos, float level)
    : base(8)
  {
    this.Position = pos;
    this.Speed = level;
    VecMath.Set( out this.Step, -VecMath.Sin( this.Speed ), VecMath.Cos( this.Speed ), 0 );
    VecMath.ScaleInPlace( 2f, ref this.Step );
    this.Cell = CellKind.NOCT_UP___;
    this.Frame = 0;
  }

  ~ExplosionEffect( ) { }

  public override bool Update()
  {
    if ( ( this.Frame = this.Frame + 1 ) >= 4 )
    {
      this.Cell = this.Cell + 1;
      this.Frame = 0;
      if ( this.Cell > CellKind.NOCT_LST___ )
        return false;
    }
    this.Position = ECvec.Add( this.Position, this.Step );
    return true;
  }

  public override void Draw() { CellSprites.DrawCellAt( this.Cell, this.Position, this.Speed, 2, Microsoft.Xna.Framework.Color.White ); }
}
