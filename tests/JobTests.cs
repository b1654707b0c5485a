using System.Collections.Generic;
using ChartboostSDK;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test for each job of the game, played through the host as a player would.
/// </summary>
public class JobTests : GameTest {
    /// <summary>
    /// Looks up a text label by parent and child name. It throws if either object is absent, so use
    /// Host.Find and Assert.Null to check that a window is gone.
    /// </summary>
    private static string Text(string parent, string label) {
        return Host.Find(parent).transform.FindChild(label).GetComponent<Text>().text;
    }

    [Fact]
    public void StartLoadsTheSavedStateAndQuitStopsTheSession() {
        // The saved score of 7 has to show in the label after Start and survive the end of the
        // session.
        PlayerPrefs.SetInt("score", 7);
        Start();
        Assert.Equal("EN", Main.Instance.googleSheetController.SheetData.CurrentLanguage);
        Assert.Contains("Play Games: sign-in asked", Printed);
        Assert.False(Social.localUser.authenticated);
        Assert.Contains("Chartboost: auto-cache ads True", Printed);
        Assert.Contains("Analytics: session starts", Printed);
        Assert.Equal(Level.Construction, LevelManager.Instance.CurrentLevel);
        Assert.Equal((int)Level.Construction, Pref("cLevel"));
        // The level's end handler is wired at start-up. Without it, a death would never reach the
        // score window.
        Assert.NotNull(Field<System.EventHandler>(GameObject.FindGameObjectWithTag("levelBehaviour").GetComponent<Construction>(), "onEnd"));
        Assert.Equal("7", UI.scoreLabel.text);

        Engine.Reset();
        Assert.Contains("Analytics: session stops", Printed);
        // This video is shown after the session has stopped, and the score stays 7, so no reward
        // is added once the session is over.
        Chartboost.showRewardedVideo(CBLocation.GameOver);
        Assert.Equal(7, Pref("score"));
    }

    [Fact]
    public void ArrowKeysScoreAndStartTheNextWave() {
        Start();
        StartRun();
        Assert.Contains("delayText shows Ready", Printed);
        Assert.Equal(3, Targets().Count);
        Assert.Equal(3, Count("Arrow shows"));

        // With 49 saved, one full wave makes 50, and reaching 50 reports the wunderkind
        // achievement.
        PlayerPrefs.SetInt("max_passed_combo", 49);
        PlayWave();
        Assert.Equal("3", UI.scoreLabel.text);
        Assert.Equal(3, Count("sound scoreUpSound plays"));
        Assert.Contains("delayText shows Wave 2", Printed);
        Assert.Equal(50, Pref("max_passed_combo"));
        Assert.Contains("report progress 100 of YOUR_ACHIEVEMENT_ID_WUNDERKIND", Printed);
        // After the pause between waves, the next wave holds 3 to 6 arrows.
        Run("wait 12");
        Assert.InRange(Targets().Count, 3, 6);
    }

    [Fact]
    public void SwipesPlayLikeTheKeys() {
        Start();
        StartRun();
        // Each swipe is followed by a 0.3 s wait, the same spacing the key presses use.
        foreach (string arrow in Targets()) {
            Run("swipe " + arrow, "wait 0.3");
        }
        Assert.Equal("3", UI.scoreLabel.text);
    }

    [Fact]
    public void WrongArrowEndsTheRunWithItsBookkeeping() {
        // Two correct arrows add 2 to the saved 5, giving 7, and raise the best of 1 to 2.
        PlayerPrefs.SetInt("score", 5);
        PlayerPrefs.SetInt("best_score_Construction", 1);
        Start();
        StartRun();
        Run("key " + Targets()[0], "wait 0.3");
        Run("key " + Targets()[0], "wait 0.3");
        Die();
        Assert.Equal(7, Pref("score"));
        Assert.Equal(2, Pref("best_score_Construction"));
        Assert.Contains("sound plankFallSound plays", Printed);
        Assert.Contains("Play Games: report score 2 to YOUR_LEADERBOARD_ID_CONSTRUCTION", Printed);
        // This is the first death, and it shows no interstitial.
        Assert.Equal(1, Pref("death_count"));
        Assert.DoesNotContain("Chartboost: interstitial", Printed);

        // A key pressed after the run has ended neither changes the shown score nor counts another
        // death.
        Run("wait 0.3", "key " + Targets()[0]);
        Assert.Equal("2", UI.scoreLabel.text);
        Assert.Equal(1, Pref("death_count"));
    }

    [Fact]
    public void ScoreWindowPlaysAgainOrGoesHome() {
        // With 149 saved, the restart makes 150, which reports the tireless achievement.
        PlayerPrefs.SetInt("restart_level_count", 149);
        Start();
        StartRun();
        Run("key " + Targets()[0], "wait 0.3");
        Die();
        // The Construction score window appears between 1.9 s and 2.1 s after the death.
        Run("wait 1.9");
        Assert.Null(Host.Find("scoreWindow(Clone)"));
        Run("wait 0.2");
        Assert.Equal("1", Text("scoreWindow(Clone)", "scoreLabel"));

        Run("click playBtn", "wait 1");
        Assert.Null(Host.Find("scoreWindow(Clone)"));
        Assert.Equal(150, Pref("restart_level_count"));
        Assert.Contains("report progress 100 of YOUR_ACHIEVEMENT_ID_TIRELESS", Printed);
        // Playing again shows the Ready text a second time.
        Assert.Equal(2, Count("delayText shows Ready"));

        Run("wait 6.5");
        Die();
        GameObject level = GameObject.FindGameObjectWithTag("levelBehaviour");
        Run("wait 2.1", "click homeBtn", "wait 1");
        // The second run scored nothing, so the total stays 1.
        Assert.Equal("1", UI.scoreLabel.text);
        Assert.NotNull(Host.Find("playBtn"));
        // Going home replaces the level object with a new one instead of keeping the old one.
        Assert.NotSame(level, GameObject.FindGameObjectWithTag("levelBehaviour"));
        Assert.NotNull(GameObject.FindGameObjectWithTag("levelBehaviour"));
    }

    [Fact]
    public void FirstPlayShowsTheTutorialUntilTheFirstArrowAndItsButtonShowsItAgain() {
        Start();
        StartRun();
        Assert.True(UI.tutorialController.gameObject.activeSelf);
        Assert.True(GameController.Instance.isGameMode);
        // The tutorial hides within 0.5 s of the first arrow.
        Run("key " + Targets()[0], "wait 0.5");
        Assert.False(UI.tutorialController.gameObject.activeSelf);

        Die();
        Run("wait 2.1", "click homeBtn", "wait 1", "click tutorialBtn");
        Assert.True(UI.tutorialController.gameObject.activeSelf);
        // The tutorial button plays the show animation again, making two in all.
        Assert.Equal(2, Count("tutorialController animates Tutorial_Show"));

        // A Show right after a Hide must win, so the window is still active once the hide would
        // have finished.
        UI.tutorialController.Hide();
        UI.tutorialController.Show();
        Run("wait 0.5");
        Assert.True(UI.tutorialController.gameObject.activeSelf);
    }

    [Fact]
    public void LocationsShowCostOrBestAndConfirmUnlocks() {
        PlayerPrefs.SetInt("score", 6);
        PlayerPrefs.SetInt("best_score_Construction", 4);
        PlayerPrefs.SetInt("unlocked_locations", 4);
        Start();
        Run("click locationBtn");
        Assert.Equal("6", UI.scoreLabel.text);
        // An unlocked location shows its best score, and a locked one shows its cost.
        Assert.Equal("Best score: 4", Text("Construction", "unlockText"));
        Assert.Equal("5 points to unlock", Text("Autodump", "unlockText"));

        Run("click Autodump");
        Assert.Equal("Unlock location", Text("confirmWindow(Clone)", "titleLabel"));
        Assert.Equal("Unlock Autodump for its points?", Text("confirmWindow(Clone)", "descriptionLabel"));
        Assert.Equal("Confirm", Host.Find("confirmBtn").transform.FindChild("Text").GetComponent<Text>().text);
        // The unlock costs 5 points, so 6 becomes 1. The count goes from 4 to 5, which reports the
        // researcher achievement and loads the new level.
        Run("click confirmBtn", "wait 0.5");
        Assert.Null(Host.Find("confirmWindow(Clone)"));
        Assert.Equal(1, Pref("score"));
        Assert.Equal(1, Pref("Autodump"));
        Assert.Equal(5, Pref("unlocked_locations"));
        Assert.Contains("report progress 100 of YOUR_ACHIEVEMENT_ID_RESEARCHER", Printed);
        Assert.Equal((int)Level.Autodump, Pref("cLevel"));
        Assert.NotNull(GameObject.FindGameObjectWithTag("levelBehaviour").GetComponent<Autodump>());
        Assert.Null(Host.Find("arsenal"));
        Assert.NotNull(Host.Find("playBtn"));
    }

    [Fact]
    public void AchievementsAndLeaderboardAskForSignIn() {
        Start();
        Run("click achievementsBtn");
        Assert.Equal("Play Games", Text("alertWindow(Clone)", "titleLabel"));
        Assert.Equal("Sign in to Google Play Games to see achievements and leaderboards.", Text("alertWindow(Clone)", "descriptionLabel"));
        // Closing is animated: after 0.4 s the window is still there, and after 0.5 s it is gone.
        Run("click closeBtn", "wait 0.4");
        Assert.NotNull(Host.Find("alertWindow(Clone)"));
        Run("wait 0.1");
        Assert.Null(Host.Find("alertWindow(Clone)"));
        Run("click leaderboardBtn");
        Assert.NotNull(Host.Find("alertWindow(Clone)"));

        ((PlayGamesLocalUser)Social.localUser).SignInForTest();
        // Once signed in, both buttons open the platform UIs instead of the alert.
        Run("click achievementsBtn", "click leaderboardBtn");
        Assert.Contains("Play Games: achievements UI", Printed);
        Assert.Contains("Play Games: leaderboard UI", Printed);
        Main.Instance.googlePlayController.ShowSavedGames();
        Assert.Contains("Play Games: saved games UI", Printed);
    }

    [Fact]
    public void RateOpensTheStorePage() {
        Start();
        Run("click rateBtn");
        Assert.Contains("Open URL market://details?id=com.BrivaVik.FortuneMemory", Printed);
    }

    [Fact]
    public void SoundButtonMutesAndUnmutes() {
        Start();
        Run("click soundBtn");
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal("offState", Host.Find("icon").GetComponent<Image>().sprite.name);
        Run("click soundBtn");
        Assert.Equal(1f, AudioListener.volume);
        Assert.Equal("onState", Host.Find("icon").GetComponent<Image>().sprite.name);
    }

    /// <summary>
    /// Each level's finish scene runs for its own delay before the score window appears.
    /// </summary>
    [Theory]
    [InlineData(Level.Construction, "sound plankFallSound plays", 2f)]
    [InlineData(Level.Sawmill, "roll animates roll", 7f)]
    [InlineData(Level.Autodump, "car animates car_move", 1.5f)]
    [InlineData(Level.Backstreet, "bandit animates shot", 1.5f)]
    [InlineData(Level.Gym, "sound workoutSound stops", 2f)]
    [InlineData(Level.Lake, "", 0f)]
    public void EachFinishEndsInTheScoreWindowAfterItsDelay(Level level, string scene, float delay) {
        Start(level);
        StartRun();
        Die();
        Assert.Contains(scene, Printed);
        // The window must be absent 0.1 s before the delay and present 0.1 s after it.
        if (delay > 0f) {
            Engine.Run(delay - 0.1f);
            Assert.Null(Host.Find("scoreWindow(Clone)"));
        }
        Run("wait 0.2");
        Assert.NotNull(Host.Find("scoreWindow(Clone)"));
    }

    [Fact]
    public void SliceCutsScattersFreezesAndRebuilds() {
        Start();
        Slice slice = PlayerController.Instance.sliceComponent;
        var parts = Field<List<Rigidbody2D>>(slice, "rigidParts");
        // The slice is built as 9 parts, all frozen while the whole sprite is hidden.
        Assert.Equal(9, parts.Count);
        Assert.All(parts, p => Assert.True(p.isKinematic));
        Assert.False(slice.GetComponent<SpriteRenderer>().enabled);

        // Each part gets a force with x in the first vector's range and y in the second's.
        slice.WakeUP(new Vector2(10f, 20f), new Vector2(-5f, 5f), true);
        Assert.All(parts, p => {
            Assert.False(p.isKinematic);
            Assert.InRange(p.force.x, 10f, 20f);
            Assert.InRange(p.force.y, -5f, 5f);
        });
        // With the flag set, the parts freeze again as triggers within 1.1 s.
        Run("wait 1.1");
        Assert.All(parts, p => Assert.True(p.isKinematic && p.GetComponent<Collider2D>().isTrigger));

        slice.WakeUP(Vector2.zero, Vector2.zero, false);
        slice.Sleep();
        Assert.All(parts, p => Assert.True(p.isKinematic));
        Vector2 before = parts[0].force;
        // Ranges whose ends are equal give an exact force: x rises by 1 and y by 2.
        slice.AddForce(new Vector2(1f, 1f), new Vector2(2f, 2f));
        Assert.Equal(before.x + 1f, parts[0].force.x, 3);
        Assert.Equal(before.y + 2f, parts[0].force.y, 3);

        Vector3 start = parts[0].transform.localPosition;
        parts[0].transform.localPosition = start + new Vector3(5f, 5f);
        // Rebuild moves the parts back to their start positions within 2 s.
        slice.Rebuild();
        Run("wait 2");
        Assert.Equal(start.x, parts[0].transform.localPosition.x, 2);
        Assert.Equal(start.y, parts[0].transform.localPosition.y, 2);

        parts[0].transform.eulerAngles = new Vector3(0f, 0f, 90f);
        // Rebuild(true) acts at once: x is reset to 0 and z goes from 90 to 81 without waiting.
        slice.Rebuild(true);
        Assert.Equal(0f, parts[0].transform.eulerAngles.x, 3);
        Assert.Equal(81f, parts[0].transform.eulerAngles.z, 3);
    }

    [Fact]
    public void WatchedRewardedVideoAddsItsReward() {
        PlayerPrefs.SetInt("score", 20);
        // With 3 saved deaths, this death shows a rewarded video, and its reward adds to both the
        // saved and the shown score.
        PlayerPrefs.SetInt("death_count", 3);
        Start();
        StartRun();
        Die();
        Assert.Contains("Chartboost: rewarded video", Printed);
        Assert.Equal(20 + Chartboost.reward, Pref("score"));
        Assert.Equal((20 + Chartboost.reward).ToString(), UI.scoreLabel.text);
    }

    [Fact]
    public void LocalisationLooksUpTheShippedSheet() {
        Start();
        GoogleSheetData sheet = Main.Instance.googleSheetController.SheetData;
        Assert.Equal("Cancel", sheet.GetLocValue("buy_window_cancel_btn"));
        string[] english = sheet.GetValuesByColumn("EN");
        // The English column holds 9 values, starting with "Score".
        Assert.Equal(9, english.Length);
        Assert.Equal("Score", english[0]);
        Assert.Equal("Unlock Gym for its points?", BrivaVik.Utils.StringExt.ReplaceHashtag(sheet.GetLocValue("buy_window_description"), "Gym"));
    }

    [Fact]
    public void CameraFitsTheTargetWidth() {
        Start();
        Assert.Equal(6.4f, Camera.main.orthographicSize, 3);
    }

    [Fact]
    public void LocationGridIsSizedAndSnapsToTheNearestStop() {
        Start();
        Run("click locationBtn");
        var grid = (RectTransform)Host.Find("grid").transform;
        // The grid is 1700 wide and starts at 660. A left swipe stops at 440, and a right swipe
        // after it stops at 490.
        Assert.Equal(1700f, grid.sizeDelta.x);
        Assert.Equal(660f, grid.localPosition.x);
        Run("swipe left");
        Assert.Equal(440f, grid.localPosition.x);
        Run("swipe right");
        Assert.Equal(490f, grid.localPosition.x);
    }

    [Fact]
    public void TrailFollowsTheMovingTouch() {
        Start();
        Run("swipe right");
        Vector3 trail = Host.Find("trail").transform.position;
        // After a right swipe, the trail sits at 1.6, 0 in world units.
        Assert.Equal(1.6f, trail.x, 3);
        Assert.Equal(0f, trail.y, 3);
    }
}
