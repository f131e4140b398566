/*
 * Moves a projectile 16 units per update along a direction built from its angle. It ends the
 * projectile when it leaves the screen, reaches the ground (spawning an Explosion) or was hit
 * (spawning an effect, adding score and playing a sound). A DamagerBody is kept at its position
 * for the hit test that BeginHitTest opens and OnHit answers.
 */
using static Ids;

/// <summary>
/// Falling arrow projectile. It moves by a fixed step every update and registers a DamagerBody that is
/// kept in sync with it.
/// </summary>
class Bolt : Actor, IENDamager
{
  const float StepLength = 16;
  DamagerBody bullet;
  protected ECvec Position;
  protected float Speed;
  protected ECvec Velocity;
  protected bool Armed;

  public Bolt(ECvec pos, float level)
    : base(11)
  {
    this.bullet = new DamagerBody( this, 0 );
    this.Position = pos;
    this.Speed = level;
    // Speed is used as the angle here; at 0 the direction is (0, 1), scaled below to a step of (0,
    // 16), so Y grows every update until the ground test fires.
    VecMath.Set( out this.Velocity, -VecMath.Sin( this.Speed ), VecMath.Cos( this.Speed ), 0 );
    VecMath.ScaleInPlace( Bolt.StepLength, ref this.Velocity );
    this.Armed = false;
    this.bullet.IsActive = true;
    this.bullet.Position = this.Position;
    this.bullet.Speed = Bolt.StepLength;
    this.bullet.Velocity = this.Velocity;
    this.bullet.Level = 1;
  }

  public override void Remove() { this.bullet.Unlink(); this.bullet = null; base.Remove(); }

  ~Bolt() { }

  public override bool Update()
  {
    this.Position = ECvec.Add( this.Position, this.Velocity );
    if ( this.Position.X < -8f || this.Position.X > 648f || this.Position.Y < -8f )
      return false;
    // This runs before the Armed test, so a bolt that was hit and also passed the ground explodes
    // at ground level without scoring.
    if ( this.Position.Y > GameConfig.GroundLevel )
    {
      ECvec blast = this.Position;
      blast.Y = GameConfig.GroundLevel;
      new Explosion( blast, VecMath.RandomBetween( 1.4f, 1.8f ) );
      return false;
    }
    if ( this.Armed )
    {
      new ExplosionEffect( ref this.Position, this.Speed );
      SessionLocator.Current().AddScore( 10 );
      SoundManager.Request( SoundManager.SoundEffect.Hit );
      return false;
    }
    return true;
  }

  public override void Draw() { CellSprites.DrawCellAt( CellKind.ARROW____, this.Position, this.Speed, 2, Microsoft.Xna.Framework.Color.White ); }

  /// <summary>
  /// Clearing Armed here means only an OnHit in the current test round makes the next Update score.
  /// </summary>
  public void BeginHitTest() { this.Armed = false; this.bullet.Position = this.Position; }

  public void EndHitTest() { }

  public void OnHit() { this.Armed = true; }
}
