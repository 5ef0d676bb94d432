using UnityEngine;
using Firebase.Messaging;

/// <summary>
/// Keeps the push token that Firebase hands out; Agilelog.Uninstallvalues reads tokenid.
/// </summary>
public class token : MonoBehaviour
{
    public string tokenid;

    void Start()
    {
        FirebaseMessaging.TokenReceived += OnTokenReceived;
    }

    public void OnTokenReceived(object sender, TokenReceivedEventArgs e)
    {
        tokenid = e.Token;
    }
}
