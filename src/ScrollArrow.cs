using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

class ScrollArrow : SceneBase
{
	public ScrollArrow(bool a_is_upper, float x, float y) : this(a_is_upper, x, y, 1)
	{
	}

	public ScrollArrow(bool a_is_upper, float x, float y, float a_max)
	{
		m_alpha_val_max = a_max;

		m_is_upper = a_is_upper;
		m_pos.X = x;
		m_pos.Y = y;

		m_draw = new TextureSprite(CellSprites.Textures[4u], new Vector2Data(0, 0), new Vector2Data(128, 64));
		m_draw.SetPosition(m_pos);
		// The lower arrow is the same image flipped vertically.
		m_draw.SetScale(1, (a_is_upper == true) ? 1 : -1);

		GetSceneObjects().Add(m_draw);
	}

	protected override void Setup()
	{
		// Bobs up to 16 pixels; m_btm rises 6 degrees per update, so one cycle takes 60 updates.
		// Upper and lower arrows move in opposite directions.
		float f = (float)Math.Floor(Math.Sin(m_btm * (float)Math.PI / 180.0f) * 16);

		if (m_is_upper) f = -f;

		m_draw.SetPosition(m_pos.X, m_pos.Y + f);

		m_btm += 6;

		// アルファ補正
		if (m_alpha_cur != m_alpha_val)
		{
			Easing.Approach(ref m_alpha_cur, m_alpha_val, 0.15f);
		}

		// The faded alpha is capped by a_max, e.g. 0.4 for the dimmer copy.
		m_draw.SetTint(new Color(Color.White, m_alpha_cur * m_alpha_val_max));
	}

	public void SetTargetAlpha(float a_alpha)
	{
		m_alpha_val = a_alpha;
	}


	private TextureSprite m_draw;
	private bool m_is_upper;
	private float m_btm;
	private float m_alpha_cur;
	private float m_alpha_val;
	private float m_alpha_val_max;

	private Vector2 m_pos;
}
