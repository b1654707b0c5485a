// Stand-in for the Google Play Games plug-in (GooglePlayGames, sign-in and game services). This
// machine has no Google account: sign-in answers not signed in, reports answer false, each UI
// prints that it was asked for. Only a test's own call to SignInForTest signs the player in.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi.SavedGame;

namespace GooglePlayGames {
    public class PlayGamesLocalUser : ILocalUser {
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback) {
            Debug.Log("Play Games: sign-in asked");
            callback(authenticated);
        }

        public void SignInForTest() {
            authenticated = true;
        }
    }

    public class PlayGamesPlatform : ISocialPlatform, ISavedGameClient {
        public static bool DebugLogEnabled;

        public static PlayGamesPlatform Instance { get; private set; }

        private readonly PlayGamesLocalUser user = new PlayGamesLocalUser();

        public ILocalUser localUser { get { return user; } }
        public ISavedGameClient SavedGame { get { return this; } }

        /// <summary>Makes a new, signed-out platform the active one.</summary>
        public static PlayGamesPlatform Activate() {
            Instance = new PlayGamesPlatform();
            Social.Active = Instance;
            return Instance;
        }

        public void ReportScore(long score, string board, Action<bool> callback) {
            Debug.Log("Play Games: report score " + score + " to " + board);
            callback(user.authenticated);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback) {
            Debug.Log("Play Games: report progress " + progress + " of " + achievementID);
            callback(user.authenticated);
        }

        public void ShowAchievementsUI() {
            Debug.Log("Play Games: achievements UI");
        }

        public void ShowLeaderboardUI() {
            Debug.Log("Play Games: leaderboard UI");
        }

        public void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI, bool showDeleteSaveUI, Action<SelectUIStatus, ISavedGameMetadata> callback) {
            Debug.Log("Play Games: saved games UI " + uiTitle);
            callback(user.authenticated ? SelectUIStatus.UserClosedUI : SelectUIStatus.AuthenticationError, null);
        }
    }
}

namespace GooglePlayGames.BasicApi.SavedGame {
    public enum SelectUIStatus {
        SavedGameSelected,
        UserClosedUI,
        AuthenticationError
    }

    public interface ISavedGameMetadata {
    }

    public interface ISavedGameClient {
        void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI, bool showDeleteSaveUI, Action<SelectUIStatus, ISavedGameMetadata> callback);
    }
}
