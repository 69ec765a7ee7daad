/*
 * Signs in to Google Play Games when the object wakes and opens the achievements screen on
 * request.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class Cs_Login : MonoBehaviour 
{
    public void LoginGPGS()
    {
        // Saved games are enabled and the Play Games platform is activated as the Social backend
        // before the first Authenticate call.
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
            .EnableSavedGames()
            .Build();

        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.DebugLogEnabled = true;
        PlayGamesPlatform.Activate();

        SignIn();
    }

    public void SignIn()
    {
        // The sign-in result is ignored here.
        if (!Social.localUser.authenticated)
            Social.localUser.Authenticate((bool success) => { });
    }

    void Awake()
    {
        LoginGPGS();
    }
    
    /// <summary>
    /// When not signed in, the callback shows the UI on success; otherwise it is shown at once.
    /// </summary>
    public void BtnAchievement()
    {
        if (!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate((bool success) =>
            {
                if (success) { Social.ShowAchievementsUI(); }
            });

        }
        else
            Social.ShowAchievementsUI();
    }
}
