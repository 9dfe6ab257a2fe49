/*
 * True only when the application runs on Android or an iPhone player.
 */
using UnityEngine;

public static class GameManager
{
    public static bool isMobilePlatform
    {
        get
        {
            return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
        }
    }
}
