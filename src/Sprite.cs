/*
 * Holds the shared position, scale, origin, rotation and tint for drawable behaviors, plus
 * factories for tweening and fading that write back into that state.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

abstract class Sprite : Behavior
{
	//座標
	protected Vector2Data Position;

	//拡大率
	protected Vector2Data Scale;

	//基準点
	protected Vector2Data Origin;

	//回転角度(ラジアン、時計回りがプラス)
	protected float Rotation;

	//色相
	protected Box<Color> Tint = new Box<Color>();

	//デフォルト値。
	public Sprite()
	{
		// Every sprite starts at (0, 0) with a top-left origin, scale 1, no rotation and a white
		// tint, which leaves textures uncoloured.
		Position = new Vector2Data( 0, 0 );
		Origin = new Vector2Data( 0, 0 );
		Scale = new Vector2Data( 1, 1 );
		Tint.Value = Color.White;
		Rotation = 0;
	}

	//座標変更メソッド
	public void SetPosition( float x, float y )
	{
		//ヌルチェックしても良いかなと思ったけどパフォーマンスがあれだしやめておく
		Position.X = x;
		Position.Y = y;
	}

	//座標変更メソッド
	public void SetPosition( Vector2Data pos )
	{
		//ヌルチェックしても良いかなと思ったけどパフォーマンスがあれだしやめておく
		Position.X = pos.X;
		Position.Y = pos.Y;
	}

	//座標変更メソッド
	public void SetPosition( Vector2 pos )
	{
		//ヌルチェックしても良いかなと思ったけどパフォーマンスがあれだしやめておく
		Position.X = pos.X;
		Position.Y = pos.Y;
	}

	//拡大縮小メソッド
	public void SetScale( float x, float y )
	{
		Scale.X = x;
		Scale.Y = y;
	}

	//拡大縮小メソッド
	public void SetScale( float scale )
	{
		Scale.X = Scale.Y = scale;
	}

	//色調変更メソッド
	public void SetTint( byte r, byte g, byte b, byte a )
	{
		Tint.Value = new Color( r, g, b, a );
	}

	//色調変更メソッド
	public void SetTint( Color col )
	{
		Tint.Value = col;
	}

	public Color GetTint() { Color co = this.Tint.Value; return new Color( co.R, this.Tint.Value.G, this.Tint.Value.B, this.Tint.Value.A ); }

	//基準点設定メソッド
	public void SetOrigin( float x, float y )
	{
		//ヌルチェックしても良いかなと思ったけどパフォーマンスがあれだしやめておく
		Origin.X = x;
		Origin.Y = y;
	}

	//基準点取得メソッド
	public Vector2 GetOrigin()
	{
		return new Vector2( Origin.X, Origin.Y );
	}

	//回転角度取得メソッド
	public float GetRotation()
	{
		return Rotation;
	}

	//回転角度設定メソッド
	public void SetRotation( float value )
	{
		Rotation = value;
	}

	//座標変更アクション
	public Behavior MoveTo( Vector2Data start, Vector2Data end, uint time, float rate )
	{
		// Vector2Data is a class, so the Tween holds this sprite's own Position object and moves
		// the sprite directly. That link holds only while Position is not reassigned, and the
		// setters above change X and Y in place.
		return new Tween( ref Position, start, end, time );
	}

	//色変更アクション
	public Behavior FadeTo( Color start, Color end, uint time, float rate )
	{
		// The Box itself is handed over, so ColorFade's writes reach Tint.Value, which the
		// subclasses read on every draw.
		return new ColorFade( this.Tint, start, end, time, rate );
	}
}
