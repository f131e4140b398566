/*
 * Reads one gamepad each frame into a button bit word, and can record that word into a fixed
 * buffer of 262144 entries or play it back. Poll is meant to run once per frame. It moves the
 * current word into previousButtons and builds a new one. Then, when recording, it appends that
 * word to the buffer; otherwise it reads the next buffered word as playbackButtons. SetPlayback
 * decides whether GetButtons and GetPressedButtons see the live word or the played-back one. The
 * analog getters always return the last live Poll.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

class InputRecorder {
    /// <summary>
    /// At one Poll per frame and 60 frames a second, the buffer holds about 73 minutes of input.
    /// </summary>
    private const uint BufferSize = 262144u;
    private static InputRecorder instance;
    private Microsoft.Xna.Framework.PlayerIndex playerIndex;
    private uint buttons;
    private uint previousButtons;
    private uint playbackButtons;
    private uint previousPlaybackButtons;
    private int positionX;
    private int positionY;
    private int offsetX;
    private int offsetY;
    private bool isPlayback;
    private bool isRecording;
    private uint bufferPosition;
    private Vector2 leftThumbStick;
    private float leftTrigger;
    private float rightTrigger;
    private uint[] inputBuffer;
    public static void Create()
    {
        instance = new InputRecorder();
    }
    public static void Destroy()
    {
        // Release drops the buffer, and clearing instance afterwards makes GetInstance return null
        // until Create runs again.
        instance.Release();
        instance = null;
    }
    public void Poll()
    {
        previousButtons = buttons;
        buttons = 0u;
        GamePadState state = GamePad.GetState(playerIndex);
        if (state.DPad.Up == ButtonState.Pressed) {
            buttons |= InputHelper.DPadUp;
        }
        if (state.DPad.Down == ButtonState.Pressed) {
            buttons |= InputHelper.DPadDown;
        }
        if (state.DPad.Left == ButtonState.Pressed) {
            buttons |= InputHelper.DPadLeft;
        }
        if (state.DPad.Right == ButtonState.Pressed) {
            buttons |= InputHelper.DPadRight;
        }
        if (state.Buttons.A == ButtonState.Pressed) {
            buttons |= InputHelper.ButtonA;
        }
        if (state.Buttons.B == ButtonState.Pressed) {
            buttons |= InputHelper.ButtonB;
        }
        if (state.Buttons.Start == ButtonState.Pressed) {
            buttons |= InputHelper.ButtonStart;
        }
        // Both shoulders, and both triggers pressed past half travel, all set ButtonA.
        if (state.Buttons.LeftShoulder == ButtonState.Pressed) {
            buttons |= InputHelper.ButtonA;
        }
        if (state.Buttons.RightShoulder == ButtonState.Pressed) {
            buttons |= InputHelper.ButtonA;
        }
        if (state.Triggers.Left > 0.5f) {
            buttons |= InputHelper.ButtonA;
        }
        if (state.Triggers.Right > 0.5f) {
            buttons |= InputHelper.ButtonA;
        }
        leftThumbStick = state.ThumbSticks.Left;
        leftTrigger = state.Triggers.Left;
        rightTrigger = state.Triggers.Right;
        if (isRecording) {
            // Once the buffer is full, later frames are dropped and bufferPosition stays at
            // 262144.
            if (bufferPosition < BufferSize) {
                inputBuffer[bufferPosition++] = buttons;
            }
        } else {
            // At position 0 the previous word is taken from inputBuffer[0], which is the word
            // about to be read. As a result the first played-back frame reports no newly pressed
            // buttons.
            previousPlaybackButtons = ((bufferPosition == 0) ? inputBuffer[0] : playbackButtons);
            if (bufferPosition < BufferSize) {
                playbackButtons = inputBuffer[bufferPosition++];
            } else {
                // Past the end of the buffer, playback reports no buttons held.
                playbackButtons = 0u;
            }
        }
    }
    public InputRecorder()
    {
        buttons = 0u;
        previousButtons = 0u;
        playbackButtons = 0u;
        previousPlaybackButtons = 0u;
        leftThumbStick.X = leftThumbStick.Y = 0f;
        leftTrigger = rightTrigger = 0f;
        positionX = 0;
        positionY = 0;
        offsetX = 0;
        offsetY = 0;
        bufferPosition = 0u;
        isPlayback = false;
        isRecording = false;
        inputBuffer = new uint[BufferSize];
        ClearBuffer();
    }
    protected virtual void Release()
    {
        inputBuffer = null;
    }
    private void ClearBuffer()
    {
        for (uint index = 0u; index < BufferSize; index++) {
            inputBuffer[index] = 0u;
        }
    }
    public void LoadBuffer(byte[] data)
    {
        uint[] values = ByteCodec.BytesToUints(data);
        // The decoded words go to the start of the buffer, and bufferPosition is set to their
        // count. Poll reads from bufferPosition, so replaying from the start needs
        // ResetBufferPosition. More than 262144 words makes CopyTo throw.
        values.CopyTo(inputBuffer, 0);
        bufferPosition = (uint)values.Length;
    }
    public uint GetButtons()
    {
        if (!isPlayback) {
            return buttons;
        }
        return playbackButtons;
    }
    public uint GetPressedButtons()
    {
        if (!isPlayback) {
            // XOR keeps the bits that changed and AND keeps those now set. For example, a previous
            // word of 011 and a current word of 110 give 101 & 110, which is 100.
            return (previousButtons ^ buttons) & buttons;
        }
        return (previousPlaybackButtons ^ playbackButtons) & playbackButtons;
    }
    public Vector2 GetLeftThumbStick()
    {
        return leftThumbStick;
    }
    public float GetLeftTrigger()
    {
        return leftTrigger;
    }
    public float GetRightTrigger()
    {
        return rightTrigger;
    }
    public int GetPositionX()
    {
        return positionX;
    }
    public int GetPositionY()
    {
        return positionY;
    }
    public int GetOffsetX()
    {
        return offsetX;
    }
    public int GetOffsetY()
    {
        return offsetY;
    }
    public static InputRecorder GetInstance()
    {
        return instance;
    }
    public void ResetBufferPosition()
    {
        bufferPosition = 0u;
    }
    public bool IsRecording()
    {
        return isRecording;
    }
    public uint GetBufferPosition()
    {
        return bufferPosition;
    }
    public void SetPlayback(bool enabled)
    {
        isPlayback = enabled;
    }
    public void SetRecording(bool enabled)
    {
        isRecording = enabled;
    }
    public uint[] GetInputBuffer()
    {
        return inputBuffer;
    }
    public Microsoft.Xna.Framework.PlayerIndex PlayerIndex {
        get {
            return playerIndex;
        }
        set {
            playerIndex = value;
        }
    }
    public uint GetRecordedCount()
    {
        return bufferPosition;
    }
    public uint GetReservedA()
    {
        return 0u;
    }
    public uint GetReservedB()
    {
        return 0u;
    }
}
