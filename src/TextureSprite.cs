/*
 * Draws a rectangle cut from a texture, pivoting about the cut's centre and turning negative scale
 * into flip flags.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

class TextureSprite : Sprite
{
	private ITexture texture;
	private Rectangle sourceRect;

	public TextureSprite(ITexture texture, Vector2Data a_cut_point, Vector2Data a_area){
		this.texture = texture;
		// Origin is half the cut size, so a 32 by 32 cut is positioned and rotated around (16,
		// 16).
		this.Origin = Vector2Data.Divide( new Vector2Data( a_area.X, a_area.Y ), 2 );
		this.sourceRect = new Rectangle( (int)a_cut_point.X, (int)a_cut_point.Y, (int)a_area.X, (int)a_area.Y );
	}

	public TextureSprite(ITexture texture, Rectangle area) {
		this.texture = texture;
		Origin = Vector2Data.Divide(new Vector2Data(area.Width, area.Height), 2);
		sourceRect = area;
	}

	protected override void OnTick() { }

	protected override void OnApply()
	{
		if ( this.texture == null ) return;
		SpriteEffects se = SpriteEffects.None;
		Vector2 scale = new Vector2( Scale.X, Scale.Y );
		// Negative scale becomes its magnitude plus a flip flag: (-2, 1) draws at 2 with
		// FlipHorizontally.
		if( scale.X < 0 )
		{
			scale.X = -scale.X;
			se = se | SpriteEffects.FlipHorizontally;
		}
		if ( scale.Y < 0 )
		{
			scale.Y = -scale.Y;
			se = se | SpriteEffects.FlipVertically;
		}

		GameHost.Batch.Draw( texture.GetTexture(), new Vector2( Position.X, Position.Y ), this.sourceRect, this.Tint.Value, this.Rotation, new Vector2( this.Origin.X, this.Origin.Y ), scale, se, 0f );
	}
}
