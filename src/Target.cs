/// <summary>
/// Shared, ref-counted position, health and armed flag; Hazard adds and removes its durability in
/// Health and waits on Armed.
/// </summary>
internal class Target : RefCounted
{
	protected ECvec position;

	protected int health;

	protected bool armed;

	public Target()
	{
		position = VecMath.GetZero();
		health = 0;
		armed = false;
	}

	~Target()
	{
	}

	public ECvec Position
	{
		get
		{
			return position;
		}
		set
		{
			position = value;
		}
	}

	public int Health
	{
		get
		{
			return health;
		}
		set
		{
			health = value;
		}
	}

	public bool Armed
	{
		get
		{
			return armed;
		}
		set
		{
			armed = value;
		}
	}
}
