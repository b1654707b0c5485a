/*
 * App entry singleton. Awake loads the sheet data and sets the language to EN, then activates and
 * authenticates Google Play. It enables Chartboost ad auto-caching with a rewarded-video handler
 * and starts an analytics session. OnDestroy unhooks the handler and stops the session.
 */
using ChartboostSDK;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class Main : MonoBehaviour {

	public GooglePlayController googlePlayController;
	public GoogleSheetController googleSheetController;
	public GoogleAnalyticsV3 googleAnalytics;

	#region Singleton
	private static Main instance;

	public static Main Instance {
		get {
			return instance;
		}
		private set { }
	}

	private Main() {
	}
	#endregion

	private void Awake() {
		instance = this;

		googleSheetController.LoadData();
		googleSheetController.SetLanguage("EN");

		googlePlayController.Activate();
		googlePlayController.Authenticate();

		Chartboost.setAutoCacheAds(true);
		Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;

		googleAnalytics.StartSession();
	}

	private void OnDestroy() {
		Chartboost.didCompleteRewardedVideo -= didCompleteRewardedVideo;

		googleAnalytics.StopSession();
	}

	private void didCompleteRewardedVideo(CBLocation location, int reward) {
		// The reward is added to the saved score and written back. For example, 120 stored plus 30
		// gives 150. The label then shows it with its animation.
		int score = PlayerPrefs.GetInt("score") + reward;
		PlayerPrefs.SetInt("score", score);
		GameController.Instance.gameUI.scoreLabel.SetText(score.ToString());
		GameController.Instance.gameUI.scoreLabel.AnimationManager.PlayAnimation();
	}

}
