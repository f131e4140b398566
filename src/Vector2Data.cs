/*
 * A mutable two-float vector shared by reference between sprites and tweens. The arithmetic
 * helpers return new instances and leave their inputs unchanged, so other holders see only direct
 * writes to X and Y.
 */
using System.Runtime.CompilerServices;

class Vector2Data
{
	//フィールド
	public float X, Y;

	//デフォルト値で初期化するコンストラクタ
	public Vector2Data()
	{
		X = 0;	//X
		Y = 0;	//Y
	}

	//指定した値で初期化するコンストラクタ
	public Vector2Data( float x, float y )
	{
		X = x;
		Y = y;
	}

	//足し算オペレータ
	[SpecialName]
	public static Vector2Data Add( Vector2Data a, Vector2Data b )
	{
		return new Vector2Data( a.X + b.X, a.Y + b.Y );
	}

	//引き算オペレータ
	[SpecialName]
	public static Vector2Data Subtract( Vector2Data a, Vector2Data b )
	{
		return new Vector2Data( a.X - b.X, a.Y - b.Y );
	}

	//掛け算オペレータ
	[SpecialName]
	public static Vector2Data Multiply( Vector2Data a, float b )
	{
		return new Vector2Data( a.X * b, a.Y * b );
	}

	//割り算オペレータ
	[SpecialName]
	public static Vector2Data Divide( Vector2Data a, float b )
	{
		return new Vector2Data( a.X / b, a.Y / b );
	}
}
