/*
 * A menu entry that draws its title as one label at scale Height, and whose HandleInput returns 1
 * when input mask 16 is set and 0 otherwise.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

class MenuButton : MenuItem
{
	public MenuButton(string a_str, int a_x, int a_y)
		: base(a_str)
	{
		// テキスト追加
		items.Add(new TileLabel(a_str, a_x, a_y, Height));

		// タスクワークに追加
		foreach (TileLabel task in items)
		{
			GetSceneObjects().Add(task);
		}
	}

	public override int HandleInput(uint a_bit, uint a_inp)
	{
		if ((a_inp & 16u) != 0)
		{
			return 1;
		}

		return 0;
	}
}
