using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

class TextLabel2 : Behavior
{
	public TextLabel2(string a_str, int a_x, int a_y, int a_scl)
	{
		m_str = a_str;
		m_pos_x = a_x;
		m_pos_y = a_y;
		m_scl = a_scl;
	}

	public TextLabel2(string a_str, int a_x, int a_y)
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

	/// <summary>
	/// The color is set before the text and reset to white afterwards so later output keeps the
	/// default color.
	/// </summary>
	protected override void OnApply()
	{
		DebugLog.LogColor(m_col);
		DebugLog.LogCode(m_scl);
		DebugLog.LogPair(m_pos_x, m_pos_y);
		DebugLog.LogText(m_str);
		DebugLog.LogColor(Color.White);
		base.OnApply();
	}

	string m_str;
	int m_pos_x;
	int m_pos_y;
	Color m_col = Color.White;
	int m_scl = 1;
}
