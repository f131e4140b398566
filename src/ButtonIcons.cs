/*
 * Loads one controller-button sprite sheet and hands out sprites cut from it, one per button. Each
 * enum value's integer is used as an index into m_rect_table. m_table_str maps text names to enum
 * values, so lookups by string go through the same table. The texture handle is released in
 * OnDestroy.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

/// <summary>
/// マニュアルフォント管理クラス
/// </summary>
class ButtonIcons : Behavior
{
	public enum ButtonIcon
	{
		/// <summary>
		/// The order must follow m_rect_table row by row, since each value's integer is the table
		/// index.
		/// </summary>
		LeftStick, DPad, RightStick, Back, Shiitake, Start, X, A, Y, B, RB, RT, LT, LB, Unmapped,
	};

	public ButtonIcons()
	{
		m_tex = new TextureHandle(
					GameHost.Content.Load<Texture2D>("xboxControllerSpriteFont"));
	}

	protected override void OnDestroy()
	{
		m_tex.Release();
		base.OnDestroy();
	}

	/// <summary>
	/// 画像切り取り範囲のスプライトを返す
	/// </summary>
	public TextureSprite GetIcon(ButtonIcon a_icon)
	{
		// Each call builds a new sprite over the shared texture.
		return new TextureSprite(
						m_tex,
						m_rect_table[(int)a_icon]
						);
	}

	/// <summary>
	/// テクスチャサイズを返す（カッティング範囲のみ）
	/// </summary>
	public Vector2 GetSize(ButtonIcon a_icon)
	{
		return new Vector2(m_rect_table[(int)a_icon].Width, m_rect_table[(int)a_icon].Height);
	}

	/// <summary>
	/// テクスチャサイズを返す（カッティング範囲のみ）
	/// </summary>
	public Vector2 GetSize(string a_name)
	{
		// A name missing from m_table_str throws KeyNotFoundException from the dictionary indexer.
		return GetSize(m_table_str[a_name]);
	}

	/// <summary>
	/// 画像切り取り範囲のスプライトを返す
	/// </summary>
	public TextureSprite GetIcon(string a_name)
	{
		return GetIcon(m_table_str[a_name]);
	}

	protected override void OnTick() { }


	private TextureHandle m_tex;

	// 範囲テーブル
	static Rectangle[] m_rect_table =
	{
		new Rectangle(0, 0, 153, 220),			// L_STICK
		new Rectangle(153, 0, 186, 188),		// D_PAD
		new Rectangle(339, 0, 151, 188),		// R_STICK
		new Rectangle(490, 0, 83, 188),			// BACK
		new Rectangle(573, 0, 138, 188),		// SHIITAKE
		new Rectangle(711, 0, 86, 188),			// START
		new Rectangle(797, 0, 80, 188),			// X
		new Rectangle(877, 0, 80, 188),			// A
		new Rectangle(957, 0, 80, 188),			// Y
		new Rectangle(1037, 0, 80, 188),		// B
		new Rectangle(1117, 0, 218, 188),		// RB
		new Rectangle(1335, 0, 88, 188),		// RT
		new Rectangle(1423, 0, 88, 188),		// LT
		new Rectangle(1511, 0, 218, 188),		// LB
	};

	/// <summary>
	/// Keys are matched case-sensitively; ManualScreen looks them up with the names written between
	/// '#' marks.
	/// </summary>
	static Dictionary<string, ButtonIcon> m_table_str = new Dictionary<string, ButtonIcon>()
	{
		{"L_STICK", ButtonIcon.LeftStick},
		{"D_PAD", ButtonIcon.DPad},
		{"R_STICK", ButtonIcon.RightStick},
		{"BACK", ButtonIcon.Back},
		{"SHIITAKE", ButtonIcon.Shiitake},
		{"START", ButtonIcon.Start},
		{"X", ButtonIcon.X},
		{"A", ButtonIcon.A},
		{"Y", ButtonIcon.Y},
		{"B", ButtonIcon.B},
		{"RB", ButtonIcon.RB},
		{"RT", ButtonIcon.RT},
		{"LT", ButtonIcon.LT},
		{"LB", ButtonIcon.LB},
	};
}
