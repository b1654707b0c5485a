/*
 * Runs the workout scene. Awake starts the workout sound. Execute swaps the animated player for a
 * separate body, head and barbell, makes the barbell dynamic and pushes it. If onEnd has a
 * subscriber, it is raised two seconds later. HeadTrigger calls DestroyHead, which plays the crush
 * sound and breaks the head apart.
 */
using System;
using System.Collections;
using UnityEngine;

public class Gym : MonoBehaviour, IFinish {

    public Animator playerAnimator;
    public GameObject playerBody;
    public GameObject barbell;
    public Slice headSliceComponent;
    public AudioSource workoutSound;
    public AudioSource playerCrushSound;

    [SerializeField]
    private Vector2 xForceRange, yForceRange;

    public event EventHandler onEnd;

    private void Awake() {
        workoutSound.Play();
    }

    public void RemoveEvents() {
        onEnd = null;
    }

    public void Execute() {
        workoutSound.Stop();
        playerAnimator.Play("idle");
        playerAnimator.GetComponent<SpriteRenderer>().enabled = false;
        playerAnimator.enabled = false;
        playerBody.SetActive(true);
        headSliceComponent.gameObject.SetActive(true);
        barbell.SetActive(true);
        barbell.GetComponent<Rigidbody2D>().isKinematic = false;
        // The force is applied once in Force mode, so it acts as a single-step push. The vector
        // (30, 200) sends the barbell mostly upward and slightly right.
        barbell.GetComponent<Rigidbody2D>().AddForce(new Vector2(30, 200), ForceMode2D.Force);

        if (onEnd != null) {
            StartCoroutine(ShowScoreWindow());
        }
    }

    public void DestroyHead() {
        playerCrushSound.Play();
        headSliceComponent.WakeUP(xForceRange, yForceRange, true);
    }

    IEnumerator ShowScoreWindow() {
        yield return new WaitForSeconds(2f);
        onEnd(null, null);
    }

}
