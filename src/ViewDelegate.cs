using UnityEngine;

/// <summary>
/// Makes the windows from their prefabs and shows them; Start of the shown window runs its Init.
/// </summary>
public class ViewDelegate : MonoBehaviour {

    [SerializeField]
    private UIView alertWindow;
    [SerializeField]
    private UIView confirmWindow;
    [SerializeField]
    private UIView scoreWindow;

    private static ViewDelegate instance;
    public static ViewDelegate Instance {
        get {
            return instance;
        }
    }

    private void Awake() {
        instance = this;
    }

    public UIView GetWindow(View.Window window) {
        switch (window) {
        case View.Window.Alert:
            return Instantiate(alertWindow);
        case View.Window.Confirm:
            return Instantiate(confirmWindow);
        default:
            return Instantiate(scoreWindow);
        }
    }

    public void AddSubview(UIView view) {
        view.transform.parent = transform;
        view.gameObject.SetActive(true);
    }
}
