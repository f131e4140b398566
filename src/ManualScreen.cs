/*
 * Shows a scrollable manual built from a content list of text lines, fading it in over a dimmed
 * background. The constructor drops lines that start with '//'. The first Setup call lays out
 * every remaining line once: '@' lines become pictures or boxes, and other lines become shadowed
 * text and button icons through ParseLine. Each sprite is recorded together with its unscrolled
 * position. Later calls read input to scroll or finish, clamp the scroll, set arrow visibility,
 * and reposition and re-tint every recorded sprite.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

class ManualScreen : SceneBase
{
	/// <summary>
	/// The two pairs share positions; the second pair is drawn at 0.40 of full alpha.
	/// </summary>
	private ScrollArrow[] m_arrows = new ScrollArrow[2];
	private ScrollArrow[] m_arrows_under = new ScrollArrow[2];
	private TextMeasurer spfont;
	private List<string> m_str;
	private List<PositionedItem> m_data;
	private Dictionary<string, TextureHandle> m_tempSprites;
	private CompositePad input;
	/// <summary>
	/// Total laid-out height, used to find the bottom of the scroll range.
	/// </summary>
	private float startTop;
	private SolidRect m_box;

	private int step = 0;
	private float fade = 0;
	private float fadespd = 0;
	/// <summary>
	/// Fade-in length in updates: fadespd becomes 1/15, so opacity is full after 15 updates.
	/// </summary>
	private float spd = 15;

	private Vector2 m_ui_shift = default(Vector2);

	private float m_linespacing = 40;

	public ManualScreen()
	{
		spfont = new TextMeasurer("SpriteFont1");

		m_str = GameHost.Content.Load<List<string>>("manual");

		// 2スラッシュをコメントとして消す
		for (int i = 0; i < m_str.Count; i++)
		{
			if (m_str[i].Length >= 2)
			{
				if (m_str[i].Substring(0, 2) == "//")
				{
					// i-- keeps the index on the line that slides into the removed slot, so runs
					// of consecutive comment lines are all removed.
					m_str.RemoveAt(i--);
				}
			}
		}

		input = new CompositePad();

		GetSceneObjects().Add(input);

		m_data = new List<PositionedItem>();
		m_tempSprites = new Dictionary<string, TextureHandle>();
		fadespd = 1 / spd;

		m_draw_xbox_font = new ButtonIcons();
		GetSceneObjects().Add(m_draw_xbox_font);
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	protected override void Setup()
	{
		// A positive fadespd fades in and a negative one fades out; either stops at its limit by
		// setting fadespd to zero.
		if (fadespd != 0)
		{
			fade += fadespd;

			if (fadespd > 0)
			{
				if (fade >= 1)
				{
					fade = 1;
					fadespd = 0;
				}
			}
			else
			{
				if (fade <= 0)
				{
					fade = 0;
					fadespd = 0;
				}
			}
		}

		switch (step)
		{
			// Runs once: builds every element, then moves step to 1.
			case 0:
				{
					m_box = new SolidRect(
									new Vector2Data(0, 0),
									new Vector2Data(1280, 720),
									new Color(0, 0, 0, 0xc0)
								);

					GetSceneObjects().Add(m_box);

					m_arrows[0] = new ScrollArrow(true, 640, 64);
					m_arrows[1] = new ScrollArrow(false, 640, 640 + 16);
					GetSceneObjects().Add(m_arrows[0], m_arrows[1]);

					float start = 128;
					float top = 72;

					for (int i = 0; i < m_str.Count; i++)
					{
						if (m_str[i].Length > 0)
						{
							if (m_str[i][0] == '@')
							{
								int index;

								// An '@' line needs a ':' after its type name, as in
								// '@sprite:name'; the text after ':' is the content.
								index = m_str[i].IndexOf(":", 1);

								string type = m_str[i].Substring(1, index - 1);

								string content = m_str[i].Substring(index + 1);

								switch (type)
								{
									case "sprite":
										TextureHandle temp = null;
										// Each picture name is loaded once; later lines with the
										// same name reuse the cached handle.
										if (m_tempSprites.ContainsKey(content))
										{
											temp = m_tempSprites[content];
										}
										else
										{
											temp = new TextureHandle(GameHost.Content.Load<Texture2D>("manual/" + content));

											m_tempSprites[content] = temp;
										}

										TextureSprite picture = new TextureSprite(
											temp,
											new Vector2Data(0, 0),
											new Vector2Data(temp.GetTexture().Width, temp.GetTexture().Height)
											);

										GetSceneObjects().Add(picture);

										picture.SetOrigin(0, 0);

										m_data.Add(
											new PositionedItem(picture, new Vector2(start + m_linespacing, top))
											);

										// The next line starts below the full picture height.
										top += temp.GetTexture().Height;

										break;

									case "box":
										TextureSprite box = new TextureSprite(
											GameHost.whitePixel,
											new Vector2Data(0, 0),
											new Vector2Data(1, 1)
											);

										GetSceneObjects().Add(box);

										box.SetOrigin(0, 0);
										// A 1x1 white pixel scaled by 100 makes a 100-pixel
										// square, and the layout advances by the same 100.
										box.SetScale(100);
										box.SetTint(Color.Red);

										m_data.Add(
											new PositionedItem(box, new Vector2(start + m_linespacing, top))
											);
										top += 100;
										break;

									default:
										break;
								}
							}
							else
							{
								// テキストのパース
								string line = m_str[i];

								// ParseLine returns its cursor, whose Y is the extra height from
								// wrapped rows. One wrap adds 40 on top of the usual 40.
								Vector2 appendix = ParseLine(line, new Vector2(start, top));

								top += m_linespacing + appendix.Y;
							}
						}
						else
						{
							// An empty line adds one line of spacing.
							top += m_linespacing;
						}
					}

					startTop = top;

					m_arrows_under[0] = new ScrollArrow(true, 640, 64, 0.40f);
					m_arrows_under[1] = new ScrollArrow(false, 640, 640 + 16, 0.40f);
					GetSceneObjects().Add(m_arrows_under[0], m_arrows_under[1]);

					//---------------------------------
					step++;
				}
				break;

			case 1:
				// Input mask 304 closes the manual at once.
				if (input.IsPressed(304u))
				{
					SetDone();

					return;
				}

				// Masks 2 and 1 scroll by 8 and masks 8 and 4 by 128. The stick scrolls by its Y
				// value times the 40-pixel line spacing.
				if (input.IsPressed(2u)) m_ui_shift.Y += 8;
				if (input.IsPressed(1u)) m_ui_shift.Y -= 8;

				if (input.IsPressed(8u)) m_ui_shift.Y += 128;
				if (input.IsPressed(4u)) m_ui_shift.Y -= 128;

				m_ui_shift.Y -= input.GetStick(0.1f).Y * m_linespacing;
				break;
		}

		// The largest shift puts the bottom of the content at 720 - 72; for example, startTop 1000
		// allows a shift of up to 352.
		m_ui_shift.Y = VecMath.Clamp(m_ui_shift.Y, 0, startTop - 720 + 72);

		// Each arrow shows only while there is more to scroll in its direction.
		m_arrows[0].SetTargetAlpha(m_ui_shift.Y > 0 ? 1 : 0);
		m_arrows[1].SetTargetAlpha(m_ui_shift.Y < startTop - 720 + 72 ? 1 : 0);

		m_arrows_under[0].SetTargetAlpha(m_ui_shift.Y > 0 ? 1 : 0);
		m_arrows_under[1].SetTargetAlpha(m_ui_shift.Y < startTop - 720 + 72 ? 1 : 0);

		for (int i = 0; i < m_data.Count; i++)
		{
			// Items keep their layout offset and are drawn moved up by the scroll amount.
			m_data[i].Sprite.SetPosition(m_data[i].Offset - m_ui_shift);

			Vector4 col = m_data[i].Sprite.GetTint().ToVector4();

			// Keeps each item's colour but replaces its alpha with the fade value on every update.
			m_data[i].Sprite.SetTint(new Color(col.X, col.Y, col.Z, fade));
		}

		// The background reaches 0.75 alpha at full fade; on the first update this replaces the
		// 0xc0 it was created with.
		m_box.SetTint(new Color(0, 0, 0, 0.75f * fade));
	}

	/// <summary>
	/// Pairs a sprite with its unscrolled layout position.
	/// </summary>
	private struct PositionedItem
	{
		public PositionedItem(Sprite a_transform, Vector2 a_rel_pos)
		{
			Sprite = a_transform;
			Offset = a_rel_pos;
		}

		public Sprite Sprite;
		public Vector2 Offset;
	}

	/// <summary>
	/// パース処理
	/// </summary>
	private Vector2 ParseLine(string a_line, Vector2 a_start)
	{
		// Width in pixels at which a text row wraps.
		const float LINE_SIZE = 1024;//1024x1024

		Color now_color = Color.White;
		// -1 means left-aligned and 0 means centred.
		int centering = -1;

		float row_width = 0;
		Vector2 cursor = new Vector2(0, 0);

		while (a_line.Length != 0)
		{
			// A '$NAME$' token sets the alignment. The closing '$' is required, and unknown names
			// are skipped.
			if (a_line[0] == '$')
			{
				int first = a_line.IndexOf('$', 1);
				string content = a_line.Substring(1, first - 1);

				a_line = a_line.Substring(first + 1);

				switch (content)
				{
					case "CENTER":
						centering = 0;
						break;

					case "LEFT":
						centering = -1;
						break;
				}

				continue;
			}

			if (a_line[0] != '#')
			{
				// A plain text run extends to the next '#' or to the end of the line.
				int pos = a_line.IndexOf('#');

				int length = (pos == -1) ? a_line.Length : pos;

				string _text = a_line.Substring(0, length);
				int _fit = spfont.FitLength(_text, LINE_SIZE - cursor.X);

				string dis_text;

				// FitLength results are handled as follows: -1 wraps without consuming anything, 0
				// means the whole run fits, and any other value is the number of characters drawn
				// before wrapping.
				switch (_fit)
				{
					case -1: cursor.X = 0; row_width = 0; cursor.Y += m_linespacing; continue;
					case 0: dis_text = _text; break;
					default: dis_text = _text.Substring(0, _fit); break;
				}

				Vector2 start = cursor + a_start;

				Vector2 _size = spfont.Measure(dis_text);
				row_width += _size.X;

				if (centering == 0)
				{
					// A centred run is placed at 640 minus half the row width so far, so a lone
					// 200-pixel run starts at x 540.
					start.X = (1280 / 2) - (row_width / 2);
				}

				// A black copy offset by (2, 2) is recorded before the coloured copy, to serve as
				// its shadow.
				TextLabel label = new TextLabel(spfont);
				label.SetText(dis_text);
				label.SetTint(Color.Black);

				GetSceneObjects().Add(label);

				m_data.Add(new PositionedItem(
					label,
					start + new Vector2(2, 2)));

				label = new TextLabel(spfont);
				label.SetText(dis_text);
				label.SetTint(now_color);

				GetSceneObjects().Add(label);
				m_data.Add(new PositionedItem(
					label,
					start));

				// A partial fit means the rest of the run goes on the next row.
				if (_fit > 0)
				{
					cursor.X = 0;
					row_width = 0;
					cursor.Y += m_linespacing;
				}
				else
				{
					cursor.X += _size.X;
				}

				// Consumes only the drawn characters; the remainder is handled on the next pass of
				// the loop.
				a_line = a_line.Substring(dis_text.Length);
			}
			else
			{
				// Icon tokens look like '#A#' or '#A:0.75#'. The closing '#' is required, and the
				// scale defaults to 0.5 when no ':' comes before it.
				int firstMark = a_line.IndexOf(':', 1);
				int lastMark = a_line.IndexOf('#', 1);

				float helper_scale = 0.5f;

				if ((firstMark >= 0) && (firstMark < lastMark))
				{
					string _scale_text = a_line.Substring(firstMark + 1, lastMark - firstMark - 1);

					helper_scale = float.Parse(_scale_text, System.Globalization.CultureInfo.InvariantCulture);
				}

				string button_type;

				if ((firstMark >= 0) && (firstMark < lastMark))
				{
					button_type = a_line.Substring(1, firstMark - 1);
				}
				else
				{
					button_type = a_line.Substring(1, lastMark - 1);
				}

				a_line = a_line.Substring(lastMark + 1);

				TextureSprite _tex = m_draw_xbox_font.GetIcon(button_type);

				Vector2 _size = m_draw_xbox_font.GetSize(button_type);

				_tex.SetScale(helper_scale);

				GetSceneObjects().Add(_tex);

				// The icon is placed half its scaled width to the right of the cursor and 16
				// pixels below it.
				m_data.Add(new PositionedItem(_tex, cursor + a_start + new Vector2(_size.X * helper_scale / 2, 16)));

				row_width += _size.X * helper_scale;
				cursor.X += _size.X * helper_scale;
			}
		}

		// The returned X is the width of the last row, and Y is the height added by wraps.
		return cursor;
	}

	/// <summary>
	/// Supplies icon sprites and sizes for '#' tokens; the constructor adds it to the scene
	/// objects.
	/// </summary>
	private ButtonIcons m_draw_xbox_font = null;
}
