/// <summary>
/// Value record pairing a cell kind and mode with four edge coordinates, flags and an extra word;
/// the constructor's reserved argument is not stored.
/// </summary>
internal struct EScellSet
{
	public Ids.CellKind cell;

	public Ids.Mode kind;

	public uint left;

	public uint top;

	public uint right;

	public uint bottom;

	public uint flags;

	public uint extra;

	public EScellSet(Ids.CellKind cell, Ids.Mode kind, uint reserved, uint left, uint top, uint right, uint bottom, uint flags, uint extra)
	{
		this.cell = cell;
		this.kind = kind;
		this.left = left;
		this.top = top;
		this.right = right;
		this.bottom = bottom;
		this.flags = flags;
		this.extra = extra;
	}
}
