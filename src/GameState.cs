/// <summary>
/// Holds global pause state: whether the game is paused, the pause screen and a menu group. Each is
/// a public static field with a matching property, so reads and writes through either one reach the
/// same value.
/// </summary>
class GameState
{
    /// <summary>
    /// ポーズレンダーターゲット
    /// </summary>
    public static PauseScreen pauseScreen;
    public static Group menu;

    /// <summary>
    /// ポーズがかかってるか
    /// </summary>
    public static bool paused;

    public static PauseScreen PauseScreen
    {
        get
        {
            return pauseScreen;
        }
        set
        {
            pauseScreen = value;
        }
    }

    public static Group Menu
    {
        get
        {
            return menu;
        }
        set
        {
            menu = value;
        }
    }

    public static bool Paused
    {
        get
        {
            return paused;
        }
        set
        {
            paused = value;
        }
    }
}
