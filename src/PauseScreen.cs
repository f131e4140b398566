/*
 * Drives the pause overlay. A RenderedTexture keeps the background scene drawn into an off-screen
 * target, and OnApply draws that target to the back buffer with a fade, at half brightness while
 * paused. Setup advances the fade and opens a PauseMenu when the current player presses bit 256
 * while the texture is idle. Once a choice comes back through the shared Box, Setup either resumes
 * play or stops the music and requests state 1.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

/// <summary>
/// ポーズメニュー専用
/// </summary>
class PauseScreen : SceneBase
{
    private Group group;

    private int step;

    /// <summary>
    /// 親のレンダーターゲットのサイズを保存しておく
    /// </summary>
    private Vector2 baseSize;

    /// <summary>
    /// フィルタで描いてるテクスチャを保持しておくクラスため
    /// </summary>
    private RenderedTexture texture;

    private SpriteBatch batch;

    private float fade = 0f;
    private float fadeStep = 0f;

    /// <summary>
    /// There is one input per pad index from 0 to 3, but only the one matching InputRecorder's
    /// PlayerIndex is read.
    /// </summary>
    private PlayerInput[] pads = new PlayerInput[4];

    private Box<int> pauseChoice = new Box<int>(0);

    public PauseScreen(Vector2 baseRenderTargetSize, Behavior backGround, Effect eff)
    {
        baseSize = baseRenderTargetSize;

        texture = new RenderedTexture(baseRenderTargetSize, backGround, eff);

        GetSceneObjects().Add(texture);

        batch = new SpriteBatch(GameHost.Device);

        for (int i = 0; i < 4; ++i)
        {
            pads[i] = new PlayerInput(i);
            GetSceneObjects().Add(pads[i]);
        }
        group = new Group();
        GetSceneObjects().Add(group);

        // Fades in over 15 frames: fadeStep is 1/15, so fade reaches 1 after about 15 Setup calls.
        SetFadeIn(15f);
    }

    protected override void OnDestroy()
    {
        batch.Dispose();
        base.OnDestroy();
    }
    
    public float Fade
    {
        get
        {
            return fade;
        }
        set
        {
            fade = value;
        }
    }

    public void SetFadeIn(float frame)
    {
        fadeStep = +1f / frame;
    }

    public void SetFadeOut(float frame)
    {
        fadeStep = -1f / frame;
    }

    protected override void Setup()
    {
        // Fade is clamped to the range 0 to 1, and fadeStep is reset to zero at either end, so the
        // fade stops until SetFadeIn or SetFadeOut is called again.
        if (fadeStep != 0)
        {
            fade += fadeStep;
            if (fadeStep > 0)
            {
                if (fade >= 1f)
                {
                    fade = 1f;
                    fadeStep = 0f;
                }
            }
            else
            {
                if (fade <= 0f)
                {
                    fade = 0.0f;
                    fadeStep = 0f;
                }
            }
        }

        switch (step)
        {
            case 0:
                if (pads[(int)InputRecorder.GetInstance().PlayerIndex].IsHeld(256u))
                {
                    // An idle texture means the game is not paused. In any other state the same
                    // press unpauses instead.
                    Behavior.State prg = texture.CurrentState;
                    if (prg == Behavior.State.Idle)
                    {
                        if (GameHost.pauseEnabled)
                        {
                            SoundManager.Request(SoundManager.SoundEffect.Cursor);

                            GameState.Paused = true;

                            //最初から飛ばしたいぉよね。。
                            texture.SetActive();

                            pauseChoice.Value = 0;
                            GetPhaseTasks().Add(new PauseMenu(pauseChoice));

                            step++;
                        }
                    }
                    else
                    {
                        //戻る
                        SoundManager.Request(SoundManager.SoundEffect.Cursor);

                        //ぽーずろっく
                        GameState.Paused = false;

                        texture.SetIdle();
                    }
                }
                break;
            case 1:
                // Choice 1 is the RETURN TO TITLE label, and choice 0 only unpauses. In both cases
                // the pause flag, texture state, group and step are reset.
                switch (pauseChoice.Value)
                {
                    //もどる
                    case 1:
                        Music.Stop();
                        StateMachine.RequestState(1);
                        StateMachine.GetCurrent().RequestChange();
                        StateMachine.ExitCurrent();
                        break;
                }
                GameState.Paused = false;

                texture.SetIdle();
                group.Clear();
                step = 0;
                break;
        }
    }
    
    protected override void OnApply()
    {
        //ここでレンダーターゲットのお茶濁し
        GameHost.Batch.End();
        GameHost.Device.SetRenderTarget(null);

        if (fade > 0)
        {
            Vector2 vsize = new Vector2(1280, 720);
            // A brightness of 0.5 while paused dims the scene behind the menu. Fade is the alpha,
            // and at 0 the draw is skipped entirely.
            float ki = GameState.Paused ? 0.5f : 1f;

            batch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied, SamplerState.PointClamp);

            texture.GetTexture();

            // Drawn centred at (640, 360) around a source origin of (320, 240), and scaled by the
            // SCREENSIZE option over 100, so a value of 200 doubles its size.
            batch.Draw(texture.GetTexture(), vsize / 2, new Rectangle(0, 0, (int)baseSize.X, (int)baseSize.Y), new Color(ki, ki, ki, fade), 0f, new Vector2(320f, 240f), new Vector2(1, 1) * Settings.GetValue(Settings.OptionId.SCREENSIZE) / 100f, SpriteEffects.None, 0.0f);

            batch.End();
        }

        GameHost.Batch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied, SamplerState.PointClamp);
        
        //バックアップをかいてるんやて
        base.OnApply();
    }
}
