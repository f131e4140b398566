using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

class DebugLog
{
    /// <summary>
    /// Moves the text cursor of the shared renderer.
    /// </summary>
    public static void LogPair(int a, int x)
    {
        TextRenderer.Current().SetCursor(a, x);
    }

    public static void LogCode(int a)
    {
        // Passes the value as the text scale.
        TextRenderer.Current().SetScale(a);
    }

    public static void LogColor(Color a)
    {
        TextRenderer.Current().SetColor(a);
    }


    public static void LogText(string a)
    {
        TextRenderer.Current().Write(a);
    }

    /// <summary>
    /// デバッグ文字を表示(自動改行)します
    /// </summary>
    public static void LogKeyed(string a, int x)
    {
        TextRenderer.Current().Write(a + x);
    }

    public static void LogKeyed(string a, uint x)
    {
        TextRenderer.Current().Write(a + x);
    }
}
