/*
 * Animated tutorial overlay. Show activates it and plays the show clip. Hide plays the hide clip
 * and deactivates the object 0.45 seconds later.
 */
using UnityEngine;
using System.Collections;

public class TutorialController : MonoBehaviour {

    private Animator animator;

    private void Awake() {
        animator = GetComponent<Animator>();
    }

    public void Show() {
        // A hide still waiting to deactivate the overlay would otherwise close it again.
        StopAllCoroutines();
        gameObject.SetActive(true);
        animator.Play("Tutorial_Show");
    }

    public void Hide() {
        // StartCoroutine needs an active object, so Hide does nothing when the overlay is already
        // inactive.
        if(gameObject.activeInHierarchy) {
            animator.Play("Tutorial_Hide");
            StartCoroutine(DisableAfter(0.45f));
        }
    }

    IEnumerator DisableAfter(float delay) {
        yield return new WaitForSeconds(delay);
        gameObject.SetActive(false);
    }
}
