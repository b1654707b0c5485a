using UnityEngine;
using System.Collections;

/// <summary>
/// Base of the popup windows: plays their show and hide states and removes them.
/// </summary>
public abstract class Window : UIView {

    protected void PresentAnimation() {
        PlayAnimation("Window_Show");
    }

    /// <summary>
    /// Plays the hide state, waits delay seconds, then runs action.
    /// </summary>
    protected IEnumerator DismissAnimation(System.Action action, float delay) {
        PlayAnimation("Window_Hide");
        yield return new WaitForSeconds(delay);
        action();
    }

    protected void RemoveFromSuperview() {
        Destroy(gameObject);
    }
}
