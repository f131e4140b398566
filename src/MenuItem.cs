/*
 * Abstract menu entry that keeps a title, a colour and a list of labels. Setup copies the colour
 * onto the first label on each update, and subclasses supply HandleInput.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

abstract class MenuItem : SceneBase
{
	public MenuItem(string a_str)
	{
		m_title = a_str;
	}

	protected override void Setup()
	{
		if (items.Count > 0)
		{
			// 色を反映
			items[0].Tint = m_col;
		}
	}

	public abstract int HandleInput(uint a_bit, uint a_inp);

	/// <summary>
	/// タイトル
	/// </summary>
	public string Label
	{
		get { return m_title; }
	}

	/// <summary>
	/// 文字列カラー
	/// </summary>
	public Color Color
	{
		get { return m_col; }
		set { m_col = value; }
	}

	public virtual bool IsSelectable
	{
		get { return true; }
	}

	public int Height
	{
		// Fixed at 3; MenuButton passes it to its label as the scale.
		get { return 3; }
	}

	public virtual void SetActive(bool a_flag)
	{
	}

	string m_title;
	Color m_col = Color.White;
	protected List<TileLabel> items = new List<TileLabel>();
}
