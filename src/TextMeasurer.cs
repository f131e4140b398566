/*
 * Loads a SpriteFont through the content manager and measures text, including where to break a
 * line to fit a given width.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

class TextMeasurer
{
	public SpriteFont Font;
	char[] noBreakChars = {'、','。'};

	public TextMeasurer( string name )
	{
		this.Font = GameHost.Content.Load<SpriteFont>( name );
	}

	public SpriteFont GetFont()
	{
		return this.Font;
	}

	//指定した幅に収まる文字数を返すメソッド
	public int FitLength(string strs, float width)
	{
		//文字列全体がwidth以下だったら0を返す
		if (Font.MeasureString(strs).X > width)
		{
			float widths = 0;
			for (int i = 0; i < strs.Length; ++i)
			{
				widths += Font.MeasureString(strs.Substring(i, 1)).X;
				if (widths > width)
				{
					if (noBreakChars.Contains(strs[i]))
					{
						--i;
					}
					// Example: four characters 10 wide with width 30 sum to 40, first passing 30
					// at index 3, so 3 is returned. If that character is '、' or '。', 2 is returned
					// so it moves with the previous character.
					return i;
				}
			}
			return -1;
		}
		return 0;
	}

	//受け取った文字列に対して得られる正確なサイズを返すメソッド
	public Vector2 Measure(string stri) {
		return Font.MeasureString(stri);
	}
}
