/*
 * Static front for the single InputRecorder instance. Each method forwards to
 * InputRecorder.GetInstance(), so InputRecorder.Create must have run first. The constants are bit
 * flags in the button word: buttons use the low bits and the D-pad uses bits 8 to 11, so flags
 * combine with OR and are tested with AND.
 */
using Microsoft.Xna.Framework;

class InputHelper {
    public const uint ButtonA = 1u;
    public const uint ButtonB = 2u;
    public const uint FlagFour = 4u;
    public const uint FlagEight = 8u;
    public const uint ButtonStart = 16u;
    public const uint DPadUp = 256u;
    public const uint DPadDown = 512u;
    public const uint DPadLeft = 1024u;
    public const uint DPadRight = 2048u;
    public static void PollInput()
    {
        InputRecorder.GetInstance().Poll();
    }
    public static uint GetButtons()
    {
        return InputRecorder.GetInstance().GetButtons();
    }
    /// <summary>
    /// Reports only the buttons that went down since the previous Poll, whether from live or from
    /// played-back input.
    /// </summary>
    public static uint GetPressedButtons()
    {
        return InputRecorder.GetInstance().GetPressedButtons();
    }
    public static int GetPositionX()
    {
        return InputRecorder.GetInstance().GetPositionX();
    }
    public static int GetPositionY()
    {
        return InputRecorder.GetInstance().GetPositionY();
    }
    public static int GetOffsetX()
    {
        return InputRecorder.GetInstance().GetOffsetX();
    }
    public static int GetOffsetY()
    {
        return InputRecorder.GetInstance().GetOffsetY();
    }
    public static Vector2 GetLeftThumbStick()
    {
        return InputRecorder.GetInstance().GetLeftThumbStick();
    }
    public static float GetLeftTrigger()
    {
        return InputRecorder.GetInstance().GetLeftTrigger();
    }
    public static float GetRightTrigger()
    {
        return InputRecorder.GetInstance().GetRightTrigger();
    }
}
