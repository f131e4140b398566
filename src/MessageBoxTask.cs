/*
 * Shows a Guide message box on its first tick, then checks on each tick whether the asynchronous
 * close callback has run, and finishes once it has. Subclasses override OnChosen to act on the
 * returned button index.
 */
using System;
using Microsoft.Xna.Framework.GamerServices;

/// <summary>
/// メッセージボックスを表示
/// </summary>
class MessageBoxTask : Behavior
{
    private int step;

    /// <summary>
    /// Volatile because the close callback writes it and OnTick reads it, possibly on different
    /// threads.
    /// </summary>
    private volatile bool closed;

    private string[] buttons;
    private string title;
    private string message;

    public MessageBoxTask(string titl, string mesg) : this(titl, mesg, new string[] {"OK"})
    {
    }

    public MessageBoxTask(string titl, string mesg, string[] dashi)
    {
        title = titl;
        message = mesg;

        buttons = dashi;
    }

    protected override void OnTick()
    {
        switch (step)
        {
            //表示
            case 0:
                // Button 0 is the default. The step advances right away, so the box is requested
                // only once.
                Guide.BeginShowMessageBox(title, message, buttons, 0, MessageBoxIcon.None, new System.AsyncCallback(OnMessageBoxClosed), null);

                step++;
                break;
            //待受
            case 1:
                if (closed)
                {
                    SetDone();
                }
                break;
        }
    }

    private void OnMessageBoxClosed(IAsyncResult param)
    {
        int? dashi = Guide.EndShowMessageBox(param);

        OnChosen(dashi);

        // Set after OnChosen, so the owning task finishes only once the choice is handled.
        closed = true;
    }

    protected virtual void OnChosen(int? param)
    {

    }
}
