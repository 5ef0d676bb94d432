// Stand-in for Firebase Cloud Messaging (Firebase.Messaging), not Firebase: the push service is not
// here, so a subscriber to TokenReceived is handed this install's token at once. The token is made
// on first use and kept under Application.persistentDataPath.
using System;
using System.IO;
using UnityEngine;

namespace Firebase.Messaging
{
    public class TokenReceivedEventArgs : EventArgs
    {
        public string Token { get; private set; }

        public TokenReceivedEventArgs(string token)
        {
            Token = token;
        }
    }

    public static class FirebaseMessaging
    {
        public static event EventHandler<TokenReceivedEventArgs> TokenReceived
        {
            add { value(null, new TokenReceivedEventArgs(InstallToken())); }
            remove { }
        }

        private static string InstallToken()
        {
            string file = Path.Combine(Application.persistentDataPath, "firebase-token");
            if (!File.Exists(file)) File.WriteAllText(file, Guid.NewGuid().ToString("N") + ":" + Guid.NewGuid().ToString("N"));
            return File.ReadAllText(file);
        }
    }
}
