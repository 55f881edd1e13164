// Stands in for XNA 4.0's Microsoft.Xna.Framework.GamerServices. The console's guide, sign-in and
// marketplace are not rebuilt: nobody is signed in, the game is in trial mode (only
// Guide.SimulateTrialMode changes that), a message box is written to the console and answers null
// (dismissed; only Guide.SimulateMessageBoxButton changes that), and keyboard input answers the
// default text.
using System;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.GamerServices
{
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game)
            : base(game)
        {
        }
    }

    public enum MessageBoxIcon
    {
        Alert = 3
    }

    public static class Guide
    {
        public static bool IsVisible { get { return false; } }

        public static bool SimulateTrialMode { get; set; } = true;

        public static bool IsTrialMode { get { return SimulateTrialMode; } }

        public static int? SimulateMessageBoxButton { get; set; }

        public static IAsyncResult BeginShowMessageBox(string title, string text, IEnumerable<string> buttons, int focusButton, MessageBoxIcon icon, AsyncCallback callback, object state)
        {
            Console.WriteLine(title + ": " + text);
            return CompletedResult.Complete(SimulateMessageBoxButton, callback, state);
        }

        public static int? EndShowMessageBox(IAsyncResult result)
        {
            return CompletedResult.ValueOf<int?>(result);
        }

        public static IAsyncResult BeginShowKeyboardInput(PlayerIndex player, string title, string description, string defaultText, AsyncCallback callback, object state)
        {
            return CompletedResult.Complete(defaultText, callback, state);
        }

        public static string EndShowKeyboardInput(IAsyncResult result)
        {
            return CompletedResult.ValueOf<string>(result);
        }

        public static void ShowMarketplace(PlayerIndex player)
        {
        }
    }

    public abstract class Gamer
    {
        public static SignedInGamerCollection SignedInGamers { get; } = new SignedInGamerCollection();
    }

    public sealed class SignedInGamer : Gamer
    {
        private SignedInGamer()
        {
        }

        public GamerPrivileges Privileges { get; }
    }

    public sealed class GamerPrivileges
    {
        private GamerPrivileges()
        {
        }

        public bool AllowPurchaseContent { get; }
    }

    public sealed class SignedInGamerCollection
    {
        internal SignedInGamerCollection()
        {
        }

        public SignedInGamer this[PlayerIndex index] { get { return null; } }
    }
}
