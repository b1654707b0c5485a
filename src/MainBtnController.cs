/*
 * Main menu panel. Awake wires every button and shows the saved score, and OnDestroy unwires the
 * buttons. Play starts a game through GameController, except the very first play, which goes
 * through the tutorial. The location button opens the selector instead. Both hide this panel and
 * the play button, and ComeFromLevel or OnLocationBack show them again. Achievements and
 * leaderboard open the Google Play UI when the user is signed in, and otherwise an alert.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainBtnController : MonoBehaviour {

    [SerializeField]
    private GameUIController gameUI;

    [SerializeField, Header("Buttons"), Space(10)]
    private Button playBtn;
    [SerializeField]
    private Button achievementsBtn;
    [SerializeField]
    private Button rateBtn;
    [SerializeField]
    private Button tutorialBtn;
    [SerializeField]
    private Button leaderboardBtn;
    [SerializeField]
    private Button locationBtn;
    [SerializeField]
    private RectTransform locationSelector;
    [SerializeField]
    private AudioSource buttonSound;

    private void Awake() {
        achievementsBtn.onClick.AddListener(OnAchievementsClick);
        rateBtn.onClick.AddListener(OnRateClick);
        tutorialBtn.onClick.AddListener(OnTutorialClick);
        leaderboardBtn.onClick.AddListener(OnLeaderboardClick);
        playBtn.onClick.AddListener(OnPlayClick);
        locationBtn.onClick.AddListener(OnLocationClick);

        gameUI.scoreLabel.SetText(PlayerPrefs.GetInt("score").ToString());
        gameUI.scoreLabel.AnimationManager.PlayAnimation();
    }

    private void OnDestroy() {
        achievementsBtn.onClick.RemoveListener(OnAchievementsClick);
        rateBtn.onClick.RemoveListener(OnRateClick);
        tutorialBtn.onClick.RemoveListener(OnTutorialClick);
        leaderboardBtn.onClick.RemoveListener(OnLeaderboardClick);
        playBtn.onClick.RemoveListener(OnPlayClick);
        locationBtn.onClick.RemoveListener(OnLocationClick);
    }

    private void OnRateClick() {
        buttonSound.Play();
        Application.OpenURL("market://details?id=com.BrivaVik.FortuneMemory");
    }

    private void OnAchievementsClick() {
        buttonSound.Play();
        // Signed-out users get an Alert window whose two Args are the localized title and
        // description from the sheet data.
        if(Social.localUser.authenticated) {
            Main.Instance.googlePlayController.ShowAchievements();
        } else {
            var alertWindow = ViewDelegate.Instance.GetWindow(View.Window.Alert);
            alertWindow.SetArgs(Main.Instance.googleSheetController.SheetData.GetLocValue("alert_window_title"), Main.Instance.googleSheetController.SheetData.GetLocValue("alert_window_description"));
            ViewDelegate.Instance.AddSubview(alertWindow);
        }
    }

    /// <summary>
    /// Calls OnPlayClick before showing the overlay, so the game is started underneath the
    /// tutorial.
    /// </summary>
    private void OnTutorialClick() {
        buttonSound.Play();
        OnPlayClick();

        gameUI.tutorialController.Show();
    }

    private void OnLeaderboardClick() {
        buttonSound.Play();
        if(Social.localUser.authenticated) {
            Main.Instance.googlePlayController.ShowLeaderboard();
        } else {
            var alertWindow = ViewDelegate.Instance.GetWindow(View.Window.Alert);
            alertWindow.SetArgs(Main.Instance.googleSheetController.SheetData.GetLocValue("alert_window_title"), Main.Instance.googleSheetController.SheetData.GetLocValue("alert_window_description"));
            ViewDelegate.Instance.AddSubview(alertWindow);
        }
    }

    private void OnPlayClick() {
        buttonSound.Play();
        // The flag is set before calling OnTutorialClick so that its own call back into
        // OnPlayClick takes the normal path. Trace: flag 0, set to 1, OnTutorialClick, OnPlayClick
        // starts the game, tutorial shown. Without this order the two methods would keep calling
        // each other.
        if(PlayerPrefs.GetInt("tutorialCompleted") == 0) {
            PlayerPrefs.SetInt("tutorialCompleted", 1);
            OnTutorialClick();
            return;
        }

        playBtn.gameObject.SetActive(false);
        HidePanel();
        // The label resets to 0 for the new run, while the saved score in PlayerPrefs is left
        // unchanged.
        gameUI.scoreLabel.SetText("0");
        gameUI.scoreLabel.AnimationManager.PlayAnimation();
        GameController.Instance.StartGame();
        Main.Instance.googleAnalytics.LogScreen("PLAY_SCREEN");
    }

    /// <summary>
    /// Replaces the menu with the location selector and shows the saved total score.
    /// </summary>
    private void OnLocationClick() {
        buttonSound.Play();
        playBtn.gameObject.SetActive(false);
        HidePanel();
        locationSelector.gameObject.SetActive(true);
        gameUI.scoreLabel.SetText(PlayerPrefs.GetInt("score").ToString());
        gameUI.scoreLabel.AnimationManager.PlayAnimation();
        Main.Instance.googleAnalytics.LogScreen("LOCATION_SCREEN");
    }

    /// <summary>
    /// Restores the menu after a level. Unlike OnLocationBack, it logs no screen.
    /// </summary>
    public void ComeFromLevel() {
        playBtn.gameObject.SetActive(true);
        ShowPanel();
    }

    public void OnLocationBack() {
        locationSelector.gameObject.SetActive(false);
        playBtn.gameObject.SetActive(true);
        ShowPanel();
        Main.Instance.googleAnalytics.LogScreen("MAIN_SCREEN");
    }

    private void HidePanel() {
        // Deactivating this GameObject does not run OnDestroy, so the button listeners stay
        // registered.
        gameObject.SetActive(false);
    }

    private void ShowPanel() {
        gameObject.SetActive(true);
    }
}
