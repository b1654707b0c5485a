/*
 * Drives one location button: it shows either the unlock price or the best score, and it either
 * loads the location or offers to buy it with the stored point bank. The lock state is the
 * PlayerPrefs int keyed by the level name, and Construction is always open. Buying subtracts the
 * price, marks the key, counts the unlock and loads the level through GameController's completion
 * callback.
 */
using UnityEngine;
using UnityEngine.UI;
using BrivaVik.DesignPatterns.Observer;
using BrivaVik.Utils;

public class LevelLoader : MonoBehaviour {
	[SerializeField]
	private Level level;

	[SerializeField]
	private int pointsToUnlock;

	[SerializeField]
	private Text unlockText;

	/// <summary>
	/// Mirrors PlayerPrefs under the level name, where 0 means not yet bought and any nonzero value
	/// opens the level.
	/// </summary>
	private int isLocked;

	private void Awake(){
		RefreshLevelData ();
	}

	private void OnEnable(){
		RefreshLevelData ();
	}

	public void LoadLevel(){
		if (isLocked != 0 || level == Level.Construction) {
			LevelManager.Instance.Load(level, GameController.Instance.OnLevelLoadComplete);
			GameController.Instance.gameUI.mainBtnConroller.OnLocationBack();
			
			Main.Instance.googleAnalytics.LogScreen("LOCATION_" + level.ToString());
		} else {
			// With too few points nothing happens; otherwise a confirm window receives the title,
			// description, button labels and both callbacks as its args.
			if(IsEnoughPoints()){
				UIView window = ViewDelegate.Instance.GetWindow(View.Window.Confirm);
				string description = StringExt.ReplaceHashtag(Main.Instance.googleSheetController.SheetData.GetLocValue("buy_window_description"), gameObject.name);
				window.SetArgs(Main.Instance.googleSheetController.SheetData.GetLocValue("buy_window_title"),
				               description,
				               Main.Instance.googleSheetController.SheetData.GetLocValue("buy_window_cancel_btn"),
				               Main.Instance.googleSheetController.SheetData.GetLocValue("buy_window_confirm_btn"),
				               (System.Action)OnCancelClick,
				               (System.Action)OnConfirmClick);
				ViewDelegate.Instance.AddSubview(window);
			}
		}

	}
	
	/// <summary>
	/// Runs on Awake and on each OnEnable, so the label picks up purchases and new best scores
	/// whenever the button is shown again.
	/// </summary>
	private void RefreshLevelData(){
		isLocked = PlayerPrefs.GetInt(level.ToString());
		
		if(unlockText != null){
			if(isLocked == 0 && level != Level.Construction){
				unlockText.text = pointsToUnlock.ToString() + " " + Main.Instance.googleSheetController.SheetData.GetLocValue("unlock_location");
			} else {
				unlockText.text = Main.Instance.googleSheetController.SheetData.GetLocValue("location_best_score") + " " + PlayerPrefs.GetInt("best_score_"+level.ToString());
			} 
		}
	}

	private bool IsEnoughPoints(){
		return PlayerPrefs.GetInt ("score") >= pointsToUnlock;
	}
	
	private void OnCancelClick(){
	}
	
	private void OnConfirmClick(){
		// For example, a bank of 1200 and a price of 500 leaves 700, which is written both to the
		// score label and to PlayerPrefs.
		int userPoints = PlayerPrefs.GetInt("score") - pointsToUnlock;
		GameController.Instance.gameUI.scoreLabel.SetText(userPoints.ToString());
		GameController.Instance.gameUI.scoreLabel.AnimationManager.PlayAnimation(0, 0);
		PlayerPrefs.SetInt("score", userPoints);
		PlayerPrefs.SetInt(level.ToString(), 1);
		
		int unlockedLocCount = PlayerPrefs.GetInt ("unlocked_locations");
		unlockedLocCount++;
		PlayerPrefs.SetInt ("unlocked_locations", unlockedLocCount);
		
		isLocked = 1;

		LevelManager.Instance.Load(level, GameController.Instance.OnLevelLoadComplete);
		unlockText.text = Main.Instance.googleSheetController.SheetData.GetLocValue("location_best_score") + " " + PlayerPrefs.GetInt("best_score_"+level.ToString());
		GameController.Instance.gameUI.mainBtnConroller.OnLocationBack();

		// The equality check reports RESEARCHER only on the fifth purchase.
		if (unlockedLocCount == GOOGLE_CONST.ACHIEVEMENT_TARGET.RESEARCHER) {
			Main.Instance.googlePlayController.ReportAchievementProgress(GOOGLE_CONST.ACHIEVEMENT.RESEARCHER, 100.0);
		}

		Main.Instance.googleAnalytics.LogScreen("LOCATION_" + level.ToString());
	}
}
