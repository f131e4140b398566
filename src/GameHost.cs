/*
 * Holds the game's shared static state: the framework objects passed to Initialize, a random
 * source, a white one-pixel texture, flags, and a global fadeColor. Initialize has to run before
 * anything reads Device, Content or whitePixel. CreateFade returns a behavior that drives a
 * global::ColorFade toward a target color and copies each step into fadeColor, finishing once that
 * inner fade's CurrentState leaves 0.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

class GameHost {
    public static GraphicsDeviceManager GraphicsManager;
    public static AudioManager currentScene = null;
    public static ContentManager Content = null;
    public static GraphicsDevice Device = null;
    public static SpriteBatch Batch = null;
    public static System.Random randomSource = null;
    public static Microsoft.Xna.Framework.Game gameHost = null;
    public static Microsoft.Xna.Framework.Color clearColor = Microsoft.Xna.Framework.Color.Black;
    public static bool optionFlag = false;
    public static bool menuActive = false;
    public static bool isDebug = false;
    public static bool pauseEnabled = false;
    public static bool isFrozen = false;
    public static Microsoft.Xna.Framework.Color fadeColor = new Microsoft.Xna.Framework.Color(0, 0, 0, 0);
    public static TextureHandle whitePixel;
    public static double totalTime;
    public static void Initialize(Microsoft.Xna.Framework.Game game, GraphicsDeviceManager graphics, ContentManager content, GraphicsDevice device)
    {
        gameHost = game;
        GraphicsManager = graphics;
        Content = content;
        Device = device;
        randomSource = new System.Random();
        // The 1x1 texture is created empty and then given its single white pixel through SetData
        // below.
        whitePixel = new TextureHandle(new Microsoft.Xna.Framework.Graphics.Texture2D(Device, 1, 1));
        Microsoft.Xna.Framework.Graphics.Texture2D texture = whitePixel.GetTexture();
        Microsoft.Xna.Framework.Color[] data = new Microsoft.Xna.Framework.Color[1];
        data[0] = Microsoft.Xna.Framework.Color.White;
        texture.SetData(data);
    }
    public static Behavior CreateFade(Microsoft.Xna.Framework.Color color, uint duration)
    {
        return new GameHost.ColorFade(color, duration);
    }
    private class ColorFade : Behavior {
        private Behavior fade;
        private Box<Microsoft.Xna.Framework.Color> colorBox = new Box<Microsoft.Xna.Framework.Color>();
        public ColorFade(Microsoft.Xna.Framework.Color color, uint duration)
        {
            // The inner fade starts from the fadeColor held when this is built, and it writes into
            // colorBox rather than into fadeColor.
            fade = new global::ColorFade(colorBox, GameHost.fadeColor, color, duration);
        }
        protected override void OnTick()
        {
            fade.Update();
            // Copying after each inner Update makes fadeColor follow the fade one step per tick.
            GameHost.fadeColor = colorBox.Value;
            if (fade.CurrentState != 0) {
                SetDone();
            }
        }
    }
}
