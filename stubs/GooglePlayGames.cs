// Stand-in for Google Play Games, a sign-in and leaderboard service: signing in goes through the engine
// stand-in's Social.localUser, which always succeeds.
using UnityEngine;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static PlayGamesPlatform Instance { get; } = new();
        public static void Activate() { }
        public static void InitializeInstance(BasicApi.PlayGamesClientConfiguration configuration) { }
        public bool IsAuthenticated() => Social.localUser.authenticated;
    }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() => new();
        }
    }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    internal class SavedGameClient { }
}
