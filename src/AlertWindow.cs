/*
 * Shows a dismissible alert: the first two Args fill the title and description, and the close
 * button removes the window only after the dismiss animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class AlertWindow : Window {
    [SerializeField]
    private Text titleLabel;
    [SerializeField]
    private Text descriptionLabel;
    [SerializeField]
    private Button closeBtn;

    protected override void Init() {
        base.Init();
        closeBtn.onClick.AddListener(OnCloseClick);
        // Args must hold at least two entries, and each must be a string, or these casts throw.
        titleLabel.text = (string)Args[0];
        descriptionLabel.text = (string)Args[1];
        PresentAnimation();
    }

    private void OnDestroy() {
        closeBtn.onClick.RemoveListener(OnCloseClick);
    }

    private void OnCloseClick() {
        System.Action action = () => {
            RemoveFromSuperview();
        };
        StartCoroutine(DismissAnimation(action, 0.45f));
    }
}
