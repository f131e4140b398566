/// <summary>
/// Left-pads with spaces to width, adding at most maxPadding; "ab", 2, 5 gives "  ab".
/// </summary>
internal class TextFormat
{
	public static string PadLeft(string text, int maxPadding, int width)
	{
		int padding = width - text.Length;
		if (padding > maxPadding)
		{
			padding = maxPadding;
		}
		while (padding > 0)
		{
			text = " " + text;
			padding--;
		}
		return text;
	}
}
