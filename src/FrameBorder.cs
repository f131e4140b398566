/*
 * Builds an overlay of two translucent frames sized from the screen. An outer green band is one
 * margin wide, and an inner red band sits one margin further in. Each band is made of four
 * non-overlapping SolidRects.
 */
using Microsoft.Xna.Framework;

class FrameBorder : SceneBase
{
	//上下、左右の余白幅
	private Vector2 margin;

	public FrameBorder( float screenWidth, float screenHeight )
	{
		// At 1280 by 720 the margins are 64 and 36. The green side strips span the full height,
		// while the top and bottom strips fill only the 1152 between them, so corners are not
		// drawn twice.
		margin.X = screenWidth * 0.05f;
		margin.Y = screenHeight * 0.05f;
		Color c = new Color( 0, 255, 0, 96 );
		this.GetSceneObjects().Add( new SolidRect( 0, 0, margin.X, screenHeight, c ) );
		this.GetSceneObjects().Add( new SolidRect( screenWidth - margin.X, 0, margin.X, screenHeight, c ) );
		this.GetSceneObjects().Add( new SolidRect( margin.X, 0, screenWidth - margin.X * 2, margin.Y, c ) );
		this.GetSceneObjects().Add( new SolidRect( margin.X, screenHeight - margin.Y, screenWidth - margin.X * 2, margin.Y, c ) );
		c = new Color( 255, 0, 0, 96 );
		this.GetSceneObjects().Add( new SolidRect( margin.X, margin.Y, margin.X, screenHeight - margin.Y * 2, c ) );
		this.GetSceneObjects().Add( new SolidRect( screenWidth - margin.X * 2, margin.Y, margin.X, screenHeight - margin.Y * 2, c ) );
		this.GetSceneObjects().Add( new SolidRect( margin.X * 2, margin.Y, screenWidth - margin.X * 4, margin.Y, c ) );
		this.GetSceneObjects().Add( new SolidRect( margin.X * 2, screenHeight - margin.Y * 2, screenWidth - margin.X * 4, margin.Y, c ) );
	}

	protected override void Setup() { }
}
