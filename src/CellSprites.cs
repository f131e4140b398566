/*
 * Holds the eight game textures in a static table and draws single sprite cells from them through
 * the shared GameHost.Batch. Each cell id is looked up in CellTable to get its texture kind,
 * source rectangle and flip flag, and the sprite is drawn centred on the given position.
 * LoadTextures must run before any draw. The caller must also have set GameHost.Batch and begun
 * it, as MainGame.Draw does.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

internal class CellSprites
{
    /// <summary>
    /// Indexed by texture kind and filled only by LoadTextures, so it is null until then.
    /// </summary>
    public static TextureHandle[] Textures;

    public static void LoadTextures()
    {
        // GameHost.Content must already be set; MainGame.Initialize calls GameHost.Initialize
        // before this.
        CellSprites.Textures = new TextureHandle[8];
        CellSprites.Textures[0] = new TextureHandle(GameHost.Content.Load<Texture2D>("bg"));
        CellSprites.Textures[5] = new TextureHandle(GameHost.Content.Load<Texture2D>("op"));
        CellSprites.Textures[1] = new TextureHandle(GameHost.Content.Load<Texture2D>("tit"));
        CellSprites.Textures[6] = new TextureHandle(GameHost.Content.Load<Texture2D>("chr"));
        CellSprites.Textures[2] = new TextureHandle(GameHost.Content.Load<Texture2D>("sys"));
        CellSprites.Textures[3] = new TextureHandle(GameHost.Content.Load<Texture2D>("wallpaper"));
        CellSprites.Textures[4] = new TextureHandle(GameHost.Content.Load<Texture2D>("arrow"));
        CellSprites.Textures[7] = new TextureHandle(GameHost.Content.Load<Texture2D>("op_hi"));
    }

    /// <summary>
    /// The cell's right and bottom values are used as the width and height of the source rectangle,
    /// and the origin is half that size, so (x, y) is the sprite's centre. A non-zero flags value
    /// mirrors the sprite horizontally.
    /// </summary>
    public static void DrawCell(Ids.CellKind cell, float x, float y, float scale, Color color)
    {
        EScellSet cellSet = CellTable.GetCellSet((uint)cell);
        switch (cellSet.kind)
        {
            case Ids.Mode.R320:
                // R320 cells read the texture two slots further on, with every source value
                // doubled and the scale halved, so they cover the same screen area from twice the
                // texels: a 16 by 16 cell becomes a 32 by 32 source drawn at half scale.
                GameHost.Batch.Draw(CellSprites.Textures[(int)(cellSet.kind + 2)].GetTexture(), new Vector2(x, y), new Rectangle((int)cellSet.left * 2, (int)cellSet.top * 2, (int)cellSet.right * 2, (int)cellSet.bottom * 2), color, 0f, new Vector2((float)cellSet.right, (float)cellSet.bottom), new Vector2(scale / 2f, scale / 2f), (cellSet.flags != 0U) ? SpriteEffects.FlipHorizontally : SpriteEffects.None, 0f);
                return;
        }
        GameHost.Batch.Draw(CellSprites.Textures[(int)cellSet.kind].GetTexture(), new Vector2(x, y), new Rectangle((int)cellSet.left, (int)cellSet.top, (int)cellSet.right, (int)cellSet.bottom), color, 0f, new Vector2((float)cellSet.right / 2f, (float)cellSet.bottom / 2f), new Vector2(scale, scale), (cellSet.flags != 0U) ? SpriteEffects.FlipHorizontally : SpriteEffects.None, 0f);
    }

    public static void DrawCellAt(Ids.CellKind cell, ECvec position, float rotation, float scale, Color color)
    {
        // Draws the same way as DrawCell but rotates about the centre, and it indexes
        // CellTable.CellSets directly instead of calling GetCellSet.
        EScellSet cellSet = CellTable.CellSets[(int)cell];
        switch (cellSet.kind)
        {
            case Ids.Mode.R320:
                GameHost.Batch.Draw(CellSprites.Textures[(int)(cellSet.kind + 2)].GetTexture(), new Vector2(position.X, position.Y), new Rectangle((int)cellSet.left * 2, (int)cellSet.top * 2, (int)cellSet.right * 2, (int)cellSet.bottom * 2), color, rotation, new Vector2((float)cellSet.right, (float)cellSet.bottom), new Vector2(scale / 2f, scale / 2f), (cellSet.flags != 0U) ? SpriteEffects.FlipHorizontally : SpriteEffects.None, 0f);
                return;
        }
        GameHost.Batch.Draw(CellSprites.Textures[(int)cellSet.kind].GetTexture(), new Vector2(position.X, position.Y), new Rectangle((int)cellSet.left, (int)cellSet.top, (int)cellSet.right, (int)cellSet.bottom), color, rotation, new Vector2((float)cellSet.right / 2f, (float)cellSet.bottom / 2f), new Vector2(scale, scale), (cellSet.flags != 0U) ? SpriteEffects.FlipHorizontally : SpriteEffects.None, 0f);
    }

    public static void DrawCell(Ids.CellKind cell, ECvec position, float scale, Color color)
    {
        CellSprites.DrawCell(cell, position.X, position.Y, scale, color);
    }

    public static void PrepareFrame()
    {
    }

    public static void ResetFrame()
    {
    }
}
