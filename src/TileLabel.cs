/*
 * A scene behaviour that writes one string through DebugText each time it is applied, using its
 * own position, colour and scale.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

class TileLabel : Behavior
{
	public TileLabel(string a_str, int a_x, int a_y, int a_scl)
	{
		m_str = a_str;
		m_pos_x = a_x;
		m_pos_y = a_y;
		m_scl = a_scl;
	}

	public TileLabel(string a_str, int a_x, int a_y)
		: this(a_str, a_x, a_y, 1)
	{
	}

	public Color Tint
	{
		get { return m_col; }
		set { m_col = value; }
	}

	public string Text
	{
		get { return m_str; }
		set { m_str = value; }
	}

	protected override void OnTick()
	{
	}

	protected override void OnApply()
	{
		DebugText.SetColor(m_col);
		DebugText.SetScale(m_scl);
		DebugText.SetCursor(m_pos_x, m_pos_y);
		DebugText.Write(m_str);
		// Resets the colour so later DebugText output is not tinted.
		DebugText.SetColor(Color.White);
		base.OnApply();
	}

	string m_str;
	int m_pos_x;
	int m_pos_y;
	Color m_col = Color.White;
	int m_scl = 1;
}
