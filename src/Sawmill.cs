/*
 * Starts the roll animation and sound, enables the force area and makes the player's body dynamic
 * so physics moves it. If onEnd has a subscriber, it is raised seven seconds later. SawmillTrigger
 * uses this object's public sounds, roll and body.
 */
using System;
using System.Collections;
using UnityEngine;

public class Sawmill : MonoBehaviour, IFinish {

    public Rigidbody2D playerRigidbody;
    public Animator roll;
    public GameObject forceArea;
    public AudioSource rollSound;
    public AudioSource crusherSound;

    public event EventHandler onEnd;

    public void RemoveEvents() {
        onEnd = null;
    }

    public void Execute() {
        rollSound.Play();
        roll.Play("roll");
        forceArea.SetActive(true);
        playerRigidbody.isKinematic = false;

        if (onEnd != null) {
            StartCoroutine(ShowScoreWindow());
        }
    }

    IEnumerator ShowScoreWindow() {
        yield return new WaitForSeconds(7f);
        onEnd(null, null);
    }
}
