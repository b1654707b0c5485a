/*
 * Holds the scene UI references that GameController and LevelLoader use, and shows the per-wave
 * visuals. ShowDelayText activates and animates the banner before a sequence, and ShowArrow does
 * the same for one direction's arrow.
 */
using UnityEngine;
using MaterialUI;
using UnityEngine.UI;
using TextFx;

public class GameUIController : MonoBehaviour{
	public TextFxUGUI scoreLabel;

	public MainBtnController mainBtnConroller;

	public TutorialController tutorialController;

	[Header("Arrows")]
	public TextFxUGUI leftArrow;
	public TextFxUGUI rightArrow;
	public TextFxUGUI upArrow;
	public TextFxUGUI downArrow;

	public TextFxUGUI delayText;

	public AudioSource scoreUpSound;

	/// <summary>
	/// Activates the matching arrow object and plays its animation 0, so a direction shown twice in
	/// a row animates twice; a value without a case does nothing.
	/// </summary>
	public void ShowArrow(Arrow arrow){
		switch (arrow) {
		case Arrow.Left:
			leftArrow.gameObject.SetActive(true);
			leftArrow.AnimationManager.PlayAnimation(0, 0);
			break;
		case Arrow.Right:
			rightArrow.gameObject.SetActive(true);
			rightArrow.AnimationManager.PlayAnimation(0, 0);
			break;
		case Arrow.Up:
			upArrow.gameObject.SetActive(true);
			upArrow.AnimationManager.PlayAnimation(0, 0);
			break;
		case Arrow.Down:
			downArrow.gameObject.SetActive(true);
			downArrow.AnimationManager.PlayAnimation(0, 0);
			break;
		default:
			break;
		}
	}
	
	public void ShowDelayText(string text){
		delayText.gameObject.SetActive (true);
		delayText.SetText (text);
		delayText.AnimationManager.PlayAnimation (0, 0);
	}
}
