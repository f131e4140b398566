/*
 * Entry point and XNA game host. Program runs a MainGame, which sets a 1280 by 720 back buffer and
 * loads textures and music. In BeginRun it builds the root scene, a pause screen wrapping the
 * GameScene plus a menu group, and hands it to TaskRunner. Each Update polls input and advances
 * TaskRunner, exiting when TryBegin fails. Each Draw clears the screen, then draws the wallpaper,
 * the task tree and a fade overlay in that order.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Game
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            // The using block disposes the game when Run returns.
            using (MainGame game = new MainGame())
            {
                game.Run();
            }
        }
    }

    public class MainGame : Microsoft.Xna.Framework.Game
    {
        public MainGame()
        {
            this.graphics = new GraphicsDeviceManager(this);
            base.Content.RootDirectory = "Content";
            base.IsMouseVisible = true;
            this.graphics.PreferredBackBufferWidth = 1280;
            this.graphics.PreferredBackBufferHeight = 720;
            base.Components.Add(new GamerServicesComponent(this));
        }

        protected override void Initialize()
        {
            // In XNA, base.Initialize calls LoadContent, so the sprite batch and music exist
            // before the lines below run. GameHost.Initialize must come before LoadTextures, which
            // reads GameHost.Content.
            base.Initialize();
            TaskRunner.Clear();
            StorageHelper.SetContainerName("Chiebura");
            GameHost.Initialize(this, this.graphics, base.Content, base.GraphicsDevice);
            CellSprites.LoadTextures();
        }

        protected override void LoadContent()
        {
            this.spriteBatch = new SpriteBatch(base.GraphicsDevice);
            Music.Initialize();
        }

        protected override void BeginRun()
        {
            base.BeginRun();
            // Constants and actor lists are set up before the GameScene below is built, and that
            // scene's constructor already starts the state machine.
            VecMath.InitConstants();
            Actor.InitLists();
            InputRecorder.Create();
            this.session = new Session();
            LinkedEntityList scene = new Group();
            // The pause screen and the menu are kept in GameState and both become children of one
            // root group.
            GameState.PauseScreen = new PauseScreen(new Vector2(GameConfig.ScreenWidth, GameConfig.ScreenHeight), new GameScene(false, GameConfig.ScreenWidth, GameConfig.ScreenHeight, 60, true), null);
            scene.Add(GameState.PauseScreen);
            GameState.Menu = new Group();
            scene.Add(GameState.Menu);
            TaskRunner.SetCurrent(new GameRoot(scene, this));
        }

        protected override void EndRun()
        {
            Music.Shutdown();
            TaskRunner.Advance();
            base.EndRun();
        }

        protected override void UnloadContent()
        {
        }

        protected override void Update(GameTime gameTime)
        {
            GamePadPoller.PollAll();
            SyncRegistry.TickAll();
            // TryBegin returning false ends the game.
            if (!TaskRunner.TryBegin())
            {
                base.Exit();
                return;
            }
            Music.Update();
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            // Receives this frame's elapsed milliseconds, not the total run time.
            GameHost.totalTime = gameTime.ElapsedGameTime.TotalMilliseconds;
            // An opaque fade colour hides everything, so the frame is only cleared to that colour
            // and no sprites are drawn.
            if (GameHost.fadeColor.A == 255)
            {
                base.GraphicsDevice.Clear(GameHost.fadeColor);
            }
            else
            {
                base.GraphicsDevice.Clear(GameHost.clearColor);
                if (!GameHost.isFrozen)
                {
                    // CellSprites draws through GameHost.Batch, so it is pointed at this batch
                    // before the first Begin.
                    GameHost.Batch = this.spriteBatch;
                    this.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied, SamplerState.PointClamp);
                    // The WALLPAPER setting is a percentage; a value of 50 tints the full-screen
                    // wallpaper cell to half brightness.
                    float brightness = Settings.GetValue(Settings.OptionId.WALLPAPER) / 100f;
                    CellSprites.DrawCell((Ids.CellKind)142, 640f, 360f, 1f, new Color(brightness, brightness, brightness, 1f));
                    this.spriteBatch.End();
                    this.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied, SamplerState.PointClamp);
                    // Runs between Begin and End, so anything it draws lands above the wallpaper
                    // and below the fade.
                    TaskRunner.Finish();
                    this.spriteBatch.End();
                    if (GameHost.fadeColor.A != 0)
                    {
                        this.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied, SamplerState.PointClamp);
                        // A 1×1 white pixel, tinted with the fade colour, is centred on the screen
                        // and stretched to 1920 by 1080, so it covers the whole 1280 by 720 view.
                        this.spriteBatch.Draw(GameHost.whitePixel.GetTexture(), new Vector2(1280f, 720f) / 2f, new Rectangle(0, 0, 1, 1), GameHost.fadeColor, 0f, new Vector2(0.5f, 0.5f), new Vector2(1280f, 720f) * 1.5f, SpriteEffects.None, 0f);
                        this.spriteBatch.End();
                    }
                }
            }
            base.Draw(gameTime);
        }

        private GraphicsDeviceManager graphics;

        private SpriteBatch spriteBatch;

        private Session session;
    }
}
