/*
 * Draws a filled, tinted rectangle by stretching a 1 by 1 white texture.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

class SolidRect : Sprite
{
	private Vector2Data size;

	//左と上の端から描画する、float倍で再生。
	public SolidRect( float x, float y, float sx, float sy, Color bg )
		: this( new Vector2Data( x, y ), new Vector2Data( sx, sy ), bg ) { }

	public SolidRect( Vector2Data position, Vector2Data size, Color bg )
	{
		this.Position.X = position.X;
		this.Position.Y = position.Y;
		this.size = new Vector2Data( size.X, size.Y );
		this.Tint.Value = bg;
	}

	protected override void OnTick() { }

	protected override void OnApply()
	{
		if( this.Tint.Value.A > 0 ){
			// Scale is multiplied by size, so at scale 1 size is in pixels; a tint with zero alpha
			// skips the draw entirely.
			GameHost.Batch.Draw( GameHost.whitePixel.GetTexture(), new Vector2( this.Position.X, this.Position.Y ), new Rectangle( 0, 0, 1, 1 ), this.Tint.Value, this.Rotation, new Vector2( this.Origin.X, this.Origin.Y ), new Vector2( this.Scale.X * this.size.X, this.Scale.Y * this.size.Y ), SpriteEffects.None, 0f );
		}
	}
}
