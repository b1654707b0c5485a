/*
 * End-of-round window that shows Args[1] as the score and offers replay or home. Each button runs
 * its GameController action and removes the window after the dismiss animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreWindow : Window {
    [SerializeField]
    private Button playBtn;
    [SerializeField]
    private Button homeBtn;
    [SerializeField]
    private Text scoreLabel;

    protected override void Init() {
        base.Init();
        playBtn.onClick.AddListener(OnPlayClick);
        homeBtn.onClick.AddListener(OnHomeClick);
        // Args[0] is not read here, but Args still needs at least two entries.
        scoreLabel.text = (string)Args[1];
        PresentAnimation();
    }

    private void OnDestroy() {
        playBtn.onClick.RemoveListener(OnPlayClick);
        homeBtn.onClick.RemoveListener(OnHomeClick);
    }

    private void OnPlayClick() {
        System.Action action = () =>
        {
            GameController.Instance.RestartGame();
            RemoveFromSuperview();
        };
        StartCoroutine(DismissAnimation(action, 0.45f));
    }

    private void OnHomeClick() {
        System.Action action = () =>
        {
            GameController.Instance.BackToMainMenu();
            RemoveFromSuperview();
        };
        StartCoroutine(DismissAnimation(action, 0.45f));
    }

}
