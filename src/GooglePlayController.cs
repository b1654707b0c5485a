/*
 * Wraps the Google Play Games plugin and Unity's Social API. Activate installs Play Games as the
 * Social platform with debug logging. After that, sign-in, score and achievement reports and the
 * built-in UIs go through Social. The report callbacks only log whether the call succeeded.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class GooglePlayController : MonoBehaviour {

    /// <summary>
    /// Must run before Authenticate so that Social calls reach Play Games.
    /// </summary>
    public void Activate() {
        PlayGamesPlatform.DebugLogEnabled = true;
        PlayGamesPlatform.Activate();
    }

    public void Authenticate() {
        Social.localUser.Authenticate((bool success) => {
            Debug.Log("Google Play Authenticate "+success);
        });
    }

    public void ShowLeaderboard() {
        Social.ShowLeaderboardUI();
    }

    public void ReportLeaderboardScore(int score, string id) {
        Social.ReportScore(score, id, (bool success) => {
            Debug.Log("Google Play Leaderboard report score " + success);
        });
    }

    public void ShowAchievements() {
        Social.ShowAchievementsUI();
    }

    public void ReportAchievementProgress(string id, double progress) {
        Social.ReportProgress(id, progress, (bool success) => {
            Debug.Log("Google Play Achievement report score " + success);
        });
    }

    /// <summary>
    /// Opens the saved-game picker with up to five entries. Deletion is allowed and creating new
    /// saves is not.
    /// </summary>
    public void ShowSavedGames() {
        uint maxDisplayed = 5;
        bool allowCreateNew = false;
        bool allowDelete = true;

        ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
        savedGameClient.ShowSelectSavedGameUI("Select saved game", maxDisplayed, allowCreateNew, allowDelete, OnSavedGameSelected);
    }

    private void OnSavedGameSelected(SelectUIStatus status, ISavedGameMetadata game) {
    }
}
