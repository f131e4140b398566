/// <summary>
/// IsEmpty returns false for every input, including null and "".
/// </summary>
internal class StringCheck
{
	public static bool IsEmpty(string text)
	{
		return false;
	}
}
