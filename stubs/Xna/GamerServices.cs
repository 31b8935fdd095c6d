// Stand-in for Microsoft.Xna.Framework.GamerServices (sign-in, the Guide and the marketplace),
// which no served package holds. These services are not rebuilt: each connected pad gets a local
// profile, the Guide is never shown, and the marketplace completes no purchase, so the game stays
// in trial. The storage device selector hands on to the Storage stand-in beside this file.
using System;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// A plain component: there is no service behind it to pump.
    /// </summary>
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game) : base(game)
        {
        }
    }

    public class GamerPrivilegeException : Exception
    {
    }

    public class GamerPrivileges
    {
        public bool AllowPurchaseContent { get { return true; } }
    }

    public class Gamer
    {
        public string Gamertag { get; protected set; }

        /// <summary>
        /// A local profile on each connected pad, named after the user's login; null elsewhere.
        /// </summary>
        public static SignedInGamerCollection SignedInGamers { get; } = new SignedInGamerCollection();
    }

    public class SignedInGamer : Gamer
    {
        public SignedInGamer(PlayerIndex playerIndex)
        {
            PlayerIndex = playerIndex;
            Gamertag = Environment.UserName;
        }

        public PlayerIndex PlayerIndex { get; private set; }

        public GamerPrivileges Privileges { get; } = new GamerPrivileges();
    }

    public class SignedInGamerCollection
    {
        public SignedInGamer this[PlayerIndex index]
        {
            get { return GamePad.GetState(index).IsConnected ? new SignedInGamer(index) : null; }
        }
    }

    public static class Guide
    {
        public static bool IsVisible { get { return false; } }

        /// <summary>
        /// No licence can be had here, so the game runs as a trial. Nothing in the game sets this;
        /// only a test's own call may.
        /// </summary>
        public static bool IsTrialMode { get; set; } = true;

        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
        }

        /// <summary>
        /// There is no marketplace: no purchase is completed.
        /// </summary>
        public static void ShowMarketplace(PlayerIndex player)
        {
        }

        public static IAsyncResult BeginShowStorageDeviceSelector(PlayerIndex player, AsyncCallback callback, object state)
        {
            IAsyncResult result = new SelectorResult(state);
            if (callback != null)
            {
                callback(result);
            }
            return result;
        }

        public static StorageDevice EndShowStorageDeviceSelector(IAsyncResult result)
        {
            return new StorageDevice();
        }

        /// <summary>
        /// The selector has nothing to show, so its result is complete when it is made.
        /// </summary>
        private class SelectorResult : IAsyncResult
        {
            public SelectorResult(object state)
            {
                AsyncState = state;
            }

            public object AsyncState { get; private set; }
            public WaitHandle AsyncWaitHandle { get; } = new ManualResetEvent(true);
            public bool CompletedSynchronously { get { return true; } }
            public bool IsCompleted { get { return true; } }
        }
    }
}
