/*
 * Plain mutable holder for the four edges of a rectangle, stored as floats.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

class Quad
{
	public Quad(float a_left, float a_top, float a_right, float a_bottom)
	{
		Left = a_left;
		Top = a_top;
		Right = a_right;
		Bottom = a_bottom;
	}
	public float Left;
	public float Top;
	public float Right;
	public float Bottom;
}
