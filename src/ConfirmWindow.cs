/*
 * Two-button dialog driven by six Args: title, description, cancel caption, confirm caption, then
 * the cancel and confirm callbacks. Each button runs its callback and removes the window only
 * after the dismiss animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConfirmWindow : Window {
    [SerializeField]
    private Text titleLabel;
    [SerializeField]
    private Text descriptionLabel;
    [SerializeField]
    private Button cancelBtn;
    [SerializeField]
    private Button confirmBtn;

    protected override void Init() {
        base.Init();
        cancelBtn.onClick.AddListener(OnCancelClick);
        confirmBtn.onClick.AddListener(OnConfirmClick);
        titleLabel.text = (string)Args[0];
        descriptionLabel.text = (string)Args[1];
        // Each caption goes to a child named Text under the button. The lookup fails if that child
        // is missing.
        cancelBtn.transform.FindChild("Text").GetComponent<Text>().text = (string)Args[2];
        confirmBtn.transform.FindChild("Text").GetComponent<Text>().text = (string)Args[3];
        PresentAnimation();
    }

    private void OnDestroy() {
        cancelBtn.onClick.RemoveListener(OnCancelClick);
        confirmBtn.onClick.RemoveListener(OnConfirmClick);
    }

    private void OnCancelClick() {
        // The callback from Args[4] runs before the window is removed.
        System.Action action = () => {
            ((System.Action)Args[4])();
            RemoveFromSuperview();
        };
        StartCoroutine(DismissAnimation(action, 0.45f));
    }

    private void OnConfirmClick() {
        System.Action action = () => {
            ((System.Action)Args[5])();
            RemoveFromSuperview();
        };
        StartCoroutine(DismissAnimation(action, 0.45f));
    }
}
