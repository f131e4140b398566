/// <summary>
/// Mutable holder that lets several objects share one value by reference.
/// </summary>
internal class Box<T>
{
	private T content;

	public Box(T initial)
	{
		content = initial;
	}

	public Box()
	{
	}

	public T Value
	{
		get
		{
			return content;
		}
		set
		{
			content = value;
		}
	}
}
