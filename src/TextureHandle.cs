/*
 * Wraps a Texture2D behind ITexture; Release only drops this reference, after which GetTexture
 * returns null.
 */
using Microsoft.Xna.Framework.Graphics;

internal class TextureHandle : ITexture
{
	private Texture2D texture;

	public TextureHandle(Texture2D texture)
	{
		this.texture = texture;
	}

	public void Release()
	{
		texture = null;
	}

	public Texture2D GetTexture()
	{
		return texture;
	}
}
