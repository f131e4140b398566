/*
 * Draws monospaced text as sprite cells. GameScene creates the single current renderer, which
 * keeps a cursor, a scale and a colour. Write draws each character as the cell firstChar plus the
 * character's offset from a space, then moves the cursor to the start of the next row.
 * FormatNumber left-pads numbers for display.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

internal class TextRenderer
{
    private const uint BufferSize = 2048U;

    private static TextRenderer current = null;

    private static int[] powersOfTen = new int[]
    {
        1,
        10,
        100,
        1000,
        10000,
        100000,
        1000000,
        10000000,
        100000000,
        1000000000
    };

    protected int firstChar;

    protected int cursorX;

    protected int cursorY;

    protected int charWidth;

    protected int scale;

    protected Color color;

    protected char[] buffer;

    public static void Create(int firstChar, int charWidth)
    {
        TextRenderer.current = new TextRenderer(firstChar, charWidth);
    }

    public static void Shutdown()
    {
        TextRenderer.current = null;
    }

    public void SetCursor(int x, int y)
    {
        this.cursorX = x;
        this.cursorY = y;
    }

    public void SetScale(int scale)
    {
        this.scale = scale;
    }

    public void SetColor(Color color)
    {
        this.color = color;
    }

    protected float CellToPixel(int cell)
    {
        // Returns the pixel centre of a cell, since cells are drawn centred: with width 8 and
        // scale 2, cell 3 maps to 3×8×2 + 4×2 = 56.
        return (float)(cell * this.charWidth * this.scale + this.charWidth / 2 * this.scale);
    }

    public void Write(string text)
    {
        int startX = this.cursorX;
        for (int i = 0; i < text.Length; i++)
        {
            // A character's cell is firstChar plus its distance from a space, so with firstChar
            // 145 a space is cell 145 and 'A' is cell 178.
            CellSprites.DrawCell((Ids.CellKind)(this.firstChar + (int)(text[i] - ' ')), this.CellToPixel(this.cursorX), this.CellToPixel(this.cursorY), (float)this.scale, this.color);
            this.cursorX++;
        }
        this.cursorX = startX;
        this.cursorY++;
    }

    public static string FormatNumber(int value, int width, char pad)
    {
        string text = "" + value.ToString();
        // A pad of '\0' turns padding off, and a value already width characters or longer is
        // returned unchanged; for example, 42 with width 5 and '0' gives "00042".
        if (pad != '\0')
        {
            int missing = width - text.Length;
            while (missing > 0)
            {
                missing--;
                text = pad.ToString() + text;
            }
        }
        return text;
    }

    public TextRenderer(int firstChar, int charWidth)
    {
        this.firstChar = firstChar;
        this.cursorX = 0;
        this.cursorY = 0;
        this.charWidth = charWidth;
        this.scale = 2;
        this.color = Color.White;
        this.buffer = new char[BufferSize];
    }

    ~TextRenderer()
    {
        this.buffer = null;
    }

    public static TextRenderer Current()
    {
        return TextRenderer.current;
    }
}
