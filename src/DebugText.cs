/*
 * Static shortcuts for on-screen debug text: every call forwards to whatever renderer
 * TextRenderer.Current() returns at that moment. Cursor, scale and colour set here therefore stay
 * in that shared renderer and shape the writes that follow.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

class DebugText
{
    /// <summary>
    /// Moves the text cursor of the shared renderer.
    /// </summary>
    public static void SetCursor(int x, int y)
    {
        TextRenderer.Current().SetCursor(x, y);
    }

    public static void SetScale(int scale)
    {
        TextRenderer.Current().SetScale(scale);
    }

    public static void SetColor(Color color)
    {
        TextRenderer.Current().SetColor(color);
    }


    public static void Write(string text)
    {
        TextRenderer.Current().Write(text);
    }

    /// <summary>
    /// デバッグ文字を表示(自動改行)します
    /// </summary>
    public static void WriteValue(string label, int value)
    {
        // Plain concatenation adds no separator, so label "HP " with 5 writes "HP 5".
        TextRenderer.Current().Write(label + value);
    }

    public static void WriteValue(string label, uint value)
    {
        TextRenderer.Current().Write(label + value);
    }
}
