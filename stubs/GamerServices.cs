// Stand-in for XNA's Microsoft.Xna.Framework.GamerServices (Xbox guide, sign-in and marketplace),
// which MonoGame does not have. Only the members the game calls. There is no guide, no dialog and
// no sign-in service here; the marketplace licence answers trial (unpaid).
using System;
using System.Collections.Generic;
using System.Threading;
using Microsoft.Xna.Framework.Storage;

namespace Microsoft.Xna.Framework.GamerServices
{
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game) : base(game) { }
    }

    public enum MessageBoxIcon { None, Error, Warning, Alert }

    public static class Guide
    {
        /// <summary>No guide overlay exists, so it is never shown.</summary>
        public static bool IsVisible { get { return false; } }

        /// <summary>The marketplace licence: trial unless a test's own call clears it.</summary>
        public static bool SimulateTrialMode { get; set; } = true;

        public static bool IsTrialMode { get { return SimulateTrialMode; } }

        /// <summary>One device only: chosen at once and the callback invoked, as XNA does then.</summary>
        public static IAsyncResult BeginShowStorageDeviceSelector(AsyncCallback callback, object state)
        {
            return Complete(new StorageDevice(), callback, state);
        }

        public static StorageDevice EndShowStorageDeviceSelector(IAsyncResult result)
        {
            return (StorageDevice)((Result)result).Value;
        }

        /// <summary>No dialog here: the box is dismissed without a choice.</summary>
        public static IAsyncResult BeginShowMessageBox(string title, string text, IEnumerable<string> buttons,
            int focusButton, MessageBoxIcon icon, AsyncCallback callback, object state)
        {
            return Complete(null, callback, state);
        }

        public static int? EndShowMessageBox(IAsyncResult result)
        {
            return (int?)((Result)result).Value;
        }

        private static IAsyncResult Complete(object value, AsyncCallback callback, object state)
        {
            Result result = new Result(value, state);
            if (callback != null) callback(result);
            return result;
        }

        private class Result : IAsyncResult
        {
            public Result(object value, object state) { Value = value; AsyncState = state; }
            public object Value { get; }
            public object AsyncState { get; }
            public WaitHandle AsyncWaitHandle { get { return new ManualResetEvent(true); } }
            public bool CompletedSynchronously { get { return true; } }
            public bool IsCompleted { get { return true; } }
        }
    }

    /// <summary>Nobody signs in: the events never fire.</summary>
    public class SignedInGamer
    {
        public PlayerIndex PlayerIndex { get; }
        public static event EventHandler<SignedInEventArgs> SignedIn { add { } remove { } }
        public static event EventHandler<SignedOutEventArgs> SignedOut { add { } remove { } }
    }

    public class SignedInEventArgs : EventArgs
    {
        public SignedInGamer Gamer { get; }
    }

    public class SignedOutEventArgs : EventArgs
    {
        public SignedInGamer Gamer { get; }
    }
}
