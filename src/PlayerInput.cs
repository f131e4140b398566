/*
 * Polls one gamepad into a button bitmask, folding stick directions into the same bits, and keeps
 * the previous mask so that new presses can be found. isEnabled gates the left stick and isVisible
 * gates the right stick. Both sticks map onto the same four bits.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using k = Microsoft.Xna.Framework.Input.Keys;

/// <summary>
/// コントローラ情報を取ってるクラスや
/// </summary>
class PlayerInput : InputPad
{
    //プレイヤーID
    private int playerId;
    private bool firstUpdate = true;

    /// <summary>
    /// キー情報の取得を行います
    /// </summary>
    /// <param name="playerID"></param>
    public PlayerInput(int playerID)
    {
        playerId = playerID;
    }

    protected override void OnTick()
    {
    }

    protected override void Poll()
    {
        leftStick = GamePadPoller.GetLeftStick(playerId, 0.25f);
        rightStick = GamePadPoller.GetRightStick(playerId, 0.25f);

        uint key = GamePadPoller.GetButtonMask(playerId);

        //左スティックを
        if (isEnabled)
        {
            //左
            if (leftStick.X < -0.5f)
            {
                // Past half deflection, negative X sets bit 4, positive X sets 8, negative Y sets
                // 2 and positive Y sets 1.
                key |= 4u;
            }
            if (leftStick.X > 0.5f)
            {
                key |= 8u;
            }
            if (leftStick.Y < -0.5f)
            {
                key |= 2u;
            }
            if (leftStick.Y > 0.5f)
            {
                key |= 1u;
            }
        }
        //右スティックを
        if (isVisible)
        {
            //左
            if (rightStick.X < -0.5f)
            {
                key |= 4u;
            }
            if (rightStick.X > 0.5f)
            {
                key |= 8u;
            }
            if (rightStick.Y < -0.5f)
            {
                key |= 2u;
            }
            if (rightStick.Y > 0.5f)
            {
                key |= 1u;
            }
        }

        if (firstUpdate)
        {
            // On the first poll no key counts as new, so keys already held when the input is
            // created are not reported.
            lastMask = pressedMask = key;
            heldMask = 0;

            firstUpdate = false;
        }
        else
        {
            lastMask = pressedMask;
            pressedMask = key;

            //前の情報と今の情報を比較
            heldMask = (uint)((pressedMask ^ lastMask) & pressedMask);
        }
    }
}
