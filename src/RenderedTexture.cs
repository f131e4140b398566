/*
 * Renders a source Behavior into its own render target on each tick, so the result can be used as
 * a texture. It owns the source and destroys it when either one ends. Each tick swaps
 * GameHost.Batch for a private batch for a while, so the source's drawing lands in the target.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

/// <summary>
/// テクスチャ専用のフィルタクラス
/// </summary>
class RenderedTexture : Behavior, ITexture
{
    private Color clearColor;

    /// <summary>
    /// テクスチャの大きさ
    /// </summary>
    private Vector2 textureSize;

    private RenderTarget2D renderTarget;

    /// <summary>
    /// エフェクト用の専用スプライトバッチ
    /// </summary>
    private SpriteBatch filterBatch;

    /// <summary>
    /// エフェクトの元絵
    /// </summary>
    private Behavior sourceBehavior;

    public RenderedTexture(Vector2 size, Behavior source, Effect eff)
    {
        sourceBehavior = source;

        textureSize = size;

        renderTarget = new RenderTarget2D(GameHost.Device, (int)size.X, (int)size.Y);

        // The previous targets are saved and rebound right after the new one is bound, so
        // construction leaves the device's targets as they were.
        RenderTargetBinding[] pLast = GameHost.Device.GetRenderTargets();

        GameHost.Device.SetRenderTarget(renderTarget);

        GameHost.Device.SetRenderTargets(pLast);

        filterBatch = new SpriteBatch(GameHost.Device);

        clearColor = Color.Black;
    }

    ~RenderedTexture()
    {
    }

    public Color ClearColor
    {
        get
        {
            return clearColor;
        }
        set
        {
            clearColor = value;
        }
    }

    public Texture2D GetTexture()
    {
        return renderTarget;
    }

    public Vector2 GetSize()
    {
        return textureSize;
    }

    protected override void OnDestroy()
    {
        // The source is already null if OnTick destroyed it after it reached Done.
        if (sourceBehavior != null)
        {
            sourceBehavior.Destroy();
            sourceBehavior = null;
        }
        renderTarget.Dispose();
        filterBatch.Dispose();
    }

    protected override void OnTick()
    {
        // The source ticks first; once it reaches Done, both it and this filter end without drawing.
        sourceBehavior.Update();
        
        //終わっとるんやったら
        if (sourceBehavior.CurrentState == Behavior.State.Done)
        {
            //殺しとく
            sourceBehavior.Destroy();
            sourceBehavior = null;

            //自分も
            SetDone();

            return;
        }

        //RenderTargetにて描画することを0以上(1)のレジスタに伝えます
        GameHost.Device.SetRenderTarget(renderTarget);
        // Cleared with GameHost.clearColor, not with this object's ClearColor.
        GameHost.Device.Clear(GameHost.clearColor);

        //現在のスプライトバッチを一時的に退避させます
        SpriteBatch keepSpriteBatch = GameHost.Batch;

        //フィルタで使用する専用スプライトバッチを展開
        GameHost.Batch = filterBatch;

        //push new batch
        GameHost.Batch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied, SamplerState.PointClamp);

        // The source draws through GameHost.Batch, which at this point is the filter batch, bound
        // to this target.
        sourceBehavior.Apply();

        // Ending the batch flushes the deferred sprites into the target before the caller's batch
        // is restored and the back buffer is rebound.
        GameHost.Batch.End();
        //end batch

        GameHost.Batch = keepSpriteBatch;

        //ここでレンダーターゲットのお茶濁し
        GameHost.Device.SetRenderTarget(null);
    }
}
