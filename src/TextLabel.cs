/*
 * Draws a single string in the font held by a TextMeasurer, using the inherited position, tint,
 * rotation, origin and scale.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

class TextLabel : Sprite
{
	private TextMeasurer font;
	/// <summary>
	/// Starts empty so OnApply can draw before SetText is ever called.
	/// </summary>
	private string text = "";

	public TextLabel( TextMeasurer font )
	{
		this.font = font;
	}

	public void SetText( string stri )
	{
		this.text = stri;
	}

	protected override void OnTick() { }

	private Vector2 MeasureText(){
		return MeasureText(text);
	}

	private Vector2 MeasureText(string str){
		return this.font.GetFont().MeasureString(str);
	}

	//描画を実行するメソッド
	protected override void OnApply()
	{
		GameHost.Batch.DrawString( this.font.Font, this.text, new Vector2( this.Position.X, this.Position.Y ), this.Tint.Value, this.Rotation, new Vector2( this.Origin.X, this.Origin.Y ), new Vector2( this.Scale.X, this.Scale.Y ), SpriteEffects.None, 0f );
	}
}
