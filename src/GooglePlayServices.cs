/*
 * Activates Google Play Games as the Social platform and offers sign-in and leaderboard display.
 * MostrarRanking shows the leaderboard only when signed in; otherwise it starts sign-in, and the
 * player must press again afterwards.
 */
using System;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine.SocialPlatforms;

public class GooglePlayServices : MonoBehaviour
{
    void Awake()
    {
        // Activate the Google Play Games platform
        PlayGamesPlatform.Activate();

        if (!PlayGamesPlatform.Instance.IsAuthenticated())
        {
            PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
            PlayGamesPlatform.InitializeInstance(config);
        }
    }

    public static void SignIn()
    {
        // The authentication result is ignored.
        Social.localUser.Authenticate((bool success) => {
        });
    }

    public void MostrarRanking()
    {
        if (PlayGamesPlatform.Instance.IsAuthenticated())
        {
            Social.ShowLeaderboardUI();
        }
        else
        {
            SignIn();
        }
    }

}
