/*
 * Runs a memory round: each wave draws random directions, flashes them one at a time as arrows,
 * then checks the player's arrow-key or swipe inputs against that shown order. The four command
 * objects built in Start serve every input and every target, so matching is by reference.
 * RandomCondition fills targetCommand while isSequenceShowing blocks input, and ExecuteCommand
 * consumes it from the front. Clearing a wave starts the next one, while a wrong input ends the
 * run, saves counters to PlayerPrefs, reports to Google Play and may show an ad. RestartGame
 * reaches StartGame only after the level reload completes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using BrivaVik.DesignPatterns.Observer;
using System;
using ChartboostSDK;

public class GameController : MonoBehaviour{
	public const int minDifficulty = 3;
	public const int maxDifficulty = 7;

	public GameUIController gameUI;

	public bool isGameMode;

	private static GameController instance;
	
	/// <summary>
	/// Inputs entered during the current wave; ExecuteCommand judges only the newest entry, and the
	/// list is cleared when a wave completes or the run resets.
	/// </summary>
	private List<Command> commands = new List<Command>();
	
	/// <summary>
	/// The four shared command instances, filled in Start and indexed 0 to 3 by
	/// GenerateConditionCommands.
	/// </summary>
	private Command[] availableCommands = new Command[4];

	/// <summary>
	/// Random draws for the coming wave; RandomCondition removes one per arrow shown, so the list
	/// is empty once a sequence runs to its end.
	/// </summary>
	private List<Command> conditionCommands = new List<Command>();
	
	/// <summary>
	/// Directions in the order they were shown; index 0 is the input expected next.
	/// </summary>
	private List<Command> targetCommand = new List<Command>();

	private IFinish finish;

	private IEnumerator currentSequence;

	private bool isSequenceShowing;

	private int wave = 1;

	private int score;
	
	private Command leftCommand;
	
	private Command rightCommand;
	
	private Command upCommand;

	private Command downCommand;

	private bool isFirstCommandExecuted;
	
	private bool isExecuteLock;

	/// <summary>
	/// Set only by RestartGame, so a level load started elsewhere does not begin a run when it
	/// completes; StartGame clears it again.
	/// </summary>
	private Action restartAction;

	private int deathCount;

	private GameController(){}
	
	public static GameController Instance{
		get{return instance;}
	}

	/// <summary>
	/// Sets the static instance that LevelLoader reads, subscribes to swipes (removed in OnDestroy)
	/// and loads the current level with OnLevelLoadComplete as its completion callback.
	/// </summary>
	private void Awake(){
		instance = this;
		gameUI = FindObjectOfType<GameUIController>();

		SwipeRecognizer.Swipe += HandleSwipe;

		LevelManager.Instance.Load (LevelManager.Instance.CurrentLevel, OnLevelLoadComplete);

	}

	/// <summary>
	/// Completion callback for every level load in this file and in LevelLoader. It fetches the
	/// level's IFinish, calls RemoveEvents, subscribes ShowScoreWindow to onEnd, and then starts a
	/// run if a restart is pending.
	/// </summary>
	public void OnLevelLoadComplete(){
		this.finish = LevelFactory.GetFinish (LevelManager.Instance.CurrentLevel);
		this.finish.RemoveEvents ();
		this.finish.onEnd += ShowScoreWindow;

		if (restartAction != null) {
			restartAction();
		}
	}

	private void Start(){
		// Each command's Execute calls the same Action on this one handler, so directions differ
		// only by which instance ExecuteCommand compares.
		GameHandler handler = new GameHandler();
		this.leftCommand = new LeftCommand(handler);
		this.rightCommand = new RightCommand(handler);
		this.upCommand = new UpCommand(handler);
		this.downCommand = new DownCommand(handler);
		
		this.availableCommands[0] = this.leftCommand;
		this.availableCommands[1] = this.rightCommand;
		this.availableCommands[2] = this.upCommand;
		this.availableCommands[3] = this.downCommand;
	}
	
	private void OnDestroy(){
		SwipeRecognizer.Swipe -= HandleSwipe;
	}
	
	private void Update(){
		this.HandleKeyboard();
	}

	private void GenerateConditionCommands(int pass, string delayText){
		for (int i = 0; i < pass; i++) {
			// Integer Random.Range excludes its maximum, so indices run from 0 to 3 and the same
			// direction can be drawn more than once.
			conditionCommands.Add(availableCommands[UnityEngine.Random.Range(0, availableCommands.Length)]);
		}
		// The reference is kept so that ExecuteCommand can stop the sequence on a wrong input.
		currentSequence = RandomCondition(pass, 2.25f, delayText);
		StartCoroutine(currentSequence);
	}

	private void HandleKeyboard(){
		// Both input paths share these guards: input is dropped outside game mode, during the 0.25
		// s lock after an input, and while arrows are being shown.
		if(!this.isGameMode){
			return;
		}
		
		if(this.isExecuteLock){
			return;
		}

		if(isSequenceShowing){
			return;
		}
		
		if(Input.GetKeyDown(KeyCode.LeftArrow)){
			AddCommand(leftCommand);
			ExecuteCommand();
		}
		
		if(Input.GetKeyDown(KeyCode.RightArrow)){
			AddCommand(rightCommand);
			ExecuteCommand();
		}
		
		if(Input.GetKeyDown(KeyCode.UpArrow)){
			AddCommand(upCommand);
			ExecuteCommand();
		}
		
		if(Input.GetKeyDown(KeyCode.DownArrow)){
			AddCommand(downCommand);
			ExecuteCommand();
		}
	}

	private void HandleSwipe(SwipeRecognizer.Direction direction){
		if(!this.isGameMode){
			return;
		}

		if(this.isExecuteLock){
			return;
		}

		if(isSequenceShowing){
			return;
		}

		switch (direction){
		case SwipeRecognizer.Direction.Left:
			this.AddCommand(leftCommand);
			this.ExecuteCommand();
			break;
		case SwipeRecognizer.Direction.Right:
			this.AddCommand(rightCommand);
			this.ExecuteCommand();
			break;
		case SwipeRecognizer.Direction.Up:
			this.AddCommand(upCommand);
			this.ExecuteCommand();
			break;
		case SwipeRecognizer.Direction.Down:
			this.AddCommand(downCommand);
			this.ExecuteCommand();
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Waits delay seconds after the banner, then shows pass arrows 1.5 s apart. Each arrow is
	/// drawn at random from conditionCommands and removed after it is shown, so the shown order is
	/// a random permutation of the pool; for pass 3 and a pool [Up, Left, Up], one outcome is Left,
	/// Up, Up.
	/// </summary>
	private IEnumerator RandomCondition(int pass, float delay, string delayText){
		isSequenceShowing = true;
		gameUI.ShowDelayText(delayText);
		yield return new WaitForSeconds(delay);
		
		while (pass > 0) {
			int random = UnityEngine.Random.Range(0, conditionCommands.Count);
			// Matches on the default ToString, which gives the bare type name because the command
			// classes override none and sit in no namespace.
			switch(conditionCommands[random].ToString()){
			case "LeftCommand":
				gameUI.ShowArrow(Arrow.Left);
				break;
			case "RightCommand":
				gameUI.ShowArrow(Arrow.Right);
				break;
			case "UpCommand":
				gameUI.ShowArrow(Arrow.Up);
				break;
			case "DownCommand":
				gameUI.ShowArrow(Arrow.Down);
				break;
			}
			// Appended as soon as it is shown, so targetCommand keeps the exact order the player
			// must repeat.
			targetCommand.Add(conditionCommands[random]);
			yield return new WaitForSeconds(1.5f);
			conditionCommands.RemoveAt(random);
			pass--;
		}

		// Input is released only after every arrow has been shown.
		isSequenceShowing = false;
	}

	public void AddCommand(Command command){
		commands.Add(command);
	}
	
	/// <summary>
	/// Judges the newest entry in commands against the front of targetCommand: a match scores a
	/// point and pops that target, and a mismatch ends the run.
	/// </summary>
	public void ExecuteCommand(){
		// StartCoroutine runs LockExecute up to its first yield, so the input lock is set before
		// the rest of this method runs.
		StartCoroutine(LockExecute(0.25f));

		if(!this.isFirstCommandExecuted){
			this.gameUI.tutorialController.Hide();
			this.isFirstCommandExecuted = true;
		}

		int lastCommandIndex = commands.Count - 1;
		commands[lastCommandIndex].Execute ();
		// A reference comparison is enough because every input and every target is one of the four
		// instances built in Start.
		if (commands[lastCommandIndex] == targetCommand [0]) {
			score++;

			gameUI.scoreUpSound.Play();
			gameUI.scoreLabel.SetText (score.ToString ());
			gameUI.scoreLabel.AnimationManager.PlayAnimation (0, 0);
			targetCommand.RemoveAt (0);
			if (targetCommand.Count == 0) {
				// Counts completed waves across all sessions; the equality test reports WUNDERKIND
				// only on the wave that brings the count to 50.
				int maxCombo = PlayerPrefs.GetInt ("max_passed_combo");
				maxCombo++;
				PlayerPrefs.SetInt ("max_passed_combo", maxCombo);

				if (maxCombo == GOOGLE_CONST.ACHIEVEMENT_TARGET.WUNDERKIND) {
					Main.Instance.googlePlayController.ReportAchievementProgress(GOOGLE_CONST.ACHIEVEMENT.WUNDERKIND, 100.0);
				}

				commands.Clear ();
				targetCommand.Clear ();
				wave++;
				// The upper bound is exclusive, so later waves show 3 to 6 arrows.
				int difficulty = UnityEngine.Random.Range(minDifficulty, maxDifficulty);
				GenerateConditionCommands (difficulty, "Wave " + wave);
			}
		} else {
			// Adds this run's score to the stored point bank that LevelLoader spends to unlock
			// locations.
			PlayerPrefs.SetInt("score", PlayerPrefs.GetInt("score") + score);

			// The best score is kept per level under best_score_ plus the level name, for example
			// best_score_Gym.
			int best = PlayerPrefs.GetInt("best_score_" + LevelManager.Instance.CurrentLevel.ToString());
			if(score > best){
				PlayerPrefs.SetInt("best_score_" + LevelManager.Instance.CurrentLevel.ToString(), score);
			}

			this.finish.Execute ();
			Main.Instance.googlePlayController.ReportLeaderboardScore(score, GOOGLE_CONST.LEADERBOARD.GetID(LevelManager.Instance.CurrentLevel));
			// Reloaded from PlayerPrefs, so the ad cadence below follows the lifetime death count
			// rather than this session's.
			deathCount = PlayerPrefs.GetInt("death_count");
			deathCount++;
			PlayerPrefs.SetInt("death_count", deathCount);

			if (deathCount == GOOGLE_CONST.ACHIEVEMENT_TARGET.DEATHSTREAK){
				Main.Instance.googlePlayController.ReportAchievementProgress(GOOGLE_CONST.ACHIEVEMENT.DEATHSTREAK, 100.0);

				// The ratio is computed only on the call that brings deaths to 100; with 120
				// completed waves it is 100 / 120 ≈ 0.83, which is above 0.75, so LUCKY is
				// reported.
				float deathsPerCombo = (float)deathCount / PlayerPrefs.GetInt("max_passed_combo");

				if(deathsPerCombo > GOOGLE_CONST.ACHIEVEMENT_TARGET.LUCKY){
					Main.Instance.googlePlayController.ReportAchievementProgress(GOOGLE_CONST.ACHIEVEMENT.LUCKY, 100.0);
				}
			}


			// Blocks further input and stops the arrow sequence; StartGame clears the flag for the
			// next run.
			isSequenceShowing = true;
			StopCoroutine(currentSequence);

			// Deaths 3, 6, 9 and 12 show an interstitial, while 4, 8 and 16 show a rewarded video;
			// 12 is a multiple of both and takes the first branch.
			if(deathCount % 3 == 0){
				Chartboost.showInterstitial(CBLocation.GameOver);
			} else if (deathCount % 4 == 0) {
				Chartboost.showRewardedVideo(CBLocation.GameOver);
			}
		}
	}

	private IEnumerator LockExecute(float duration){
		isExecuteLock = true;
		yield return new WaitForSeconds(duration);
		isExecuteLock = false;
	}
    
    /// <summary>
    /// Handler for finish.onEnd that opens the score window with the localized title and this run's
    /// score as its args.
    /// </summary>
    private void ShowScoreWindow(object sender, EventArgs e){
		UIView window = ViewDelegate.Instance.GetWindow(View.Window.Score);
		window.SetArgs(Main.Instance.googleSheetController.SheetData.GetLocValue("score_window_title"), score.ToString());
		ViewDelegate.Instance.AddSubview(window);
    }

	/// <summary>
	/// Begins a run by enabling input and clearing any leftover sequence flag or pending restart,
	/// then shows the Ready banner before a first wave of exactly 3 arrows.
	/// </summary>
	public void StartGame(){
		this.isGameMode = true;

		if (isSequenceShowing) {
			isSequenceShowing = false;
		}

		if (restartAction != null) {
			restartAction = null;
		}

		GenerateConditionCommands (3, "Ready");
	}

	/// <summary>
	/// Resets the run state, then reloads the level with restartAction set, so StartGame runs from
	/// OnLevelLoadComplete once the load finishes. It also counts restarts toward TIRELESS at 150.
	/// </summary>
	public void RestartGame(){
		commands.Clear();
		targetCommand.Clear();
		currentSequence = null;
		isFirstCommandExecuted = false;
		isExecuteLock = false;
		wave = 1;
		score = 0;
		deathCount = 0;
		gameUI.scoreLabel.SetText(score.ToString());
		gameUI.scoreLabel.AnimationManager.PlayAnimation(0, 0);

		restartAction = StartGame;
		LevelManager.Instance.Load (LevelManager.Instance.CurrentLevel, OnLevelLoadComplete);

		int restartCount = PlayerPrefs.GetInt("restart_level_count");
		restartCount++;
		PlayerPrefs.SetInt("restart_level_count", restartCount);

		if (restartCount == GOOGLE_CONST.ACHIEVEMENT_TARGET.TIRELESS) {
			Main.Instance.googlePlayController.ReportAchievementProgress(GOOGLE_CONST.ACHIEVEMENT.TIRELESS, 100.0);
		}
	}

	/// <summary>
	/// Resets the run state like RestartGame but reloads the level with no pending restart, and the
	/// label shows the stored point bank instead of a run score.
	/// </summary>
	public void BackToMainMenu(){
		this.isGameMode = false;
	    commands.Clear();
	    targetCommand.Clear();
	    currentSequence = null;
		isFirstCommandExecuted = false;
		isExecuteLock = false;
        score = 0;
		wave = 1;
		deathCount = 0;
		gameUI.scoreLabel.SetText(PlayerPrefs.GetInt("score").ToString());
        gameUI.scoreLabel.AnimationManager.PlayAnimation(0,0);

		LevelManager.Instance.Load (LevelManager.Instance.CurrentLevel, OnLevelLoadComplete);
		this.gameUI.mainBtnConroller.ComeFromLevel();
	}
}
