/*
 * Starts the plank fall. Making the arsenal's cached Rigidbody2D non-kinematic hands it to
 * physics. If onEnd has a subscriber when Execute runs, it is raised two seconds later.
 */
using System;
using System.Collections;
using UnityEngine;

public class Construction : MonoBehaviour, IFinish {

    public GameObject arsenal;
    public AudioSource playerCrushSound;
    public AudioSource plankFallSound;
    public AudioSource plankCollideWithGround;

    private Rigidbody2D arsenalRigidbody;

    public event EventHandler onEnd;

    public void RemoveEvents() {
        onEnd = null;
    }

    public void Execute() {
        plankFallSound.Play();
        // Relies on Awake having cached the body before Execute is called.
        arsenalRigidbody.isKinematic = false;

        if (onEnd != null) {
            StartCoroutine(ShowScoreWindow());
        }
    }

    private void Awake() {
        arsenalRigidbody = arsenal.GetComponent<Rigidbody2D>();
    }

    IEnumerator ShowScoreWindow() {
        yield return new WaitForSeconds(2f);
        onEnd(null, null);
    }
}
