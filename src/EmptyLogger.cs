/// <summary>
/// Write discards its message; nothing is printed or kept.
/// </summary>
internal class EmptyLogger
{
	public static void Write(string message)
	{
	}
}
