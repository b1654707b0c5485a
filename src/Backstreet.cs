/*
 * Plays the shot sound and the bandit and player animations, then breaks the player's head apart
 * through its Slice component.
 */
using System;
using System.Collections;
using UnityEngine;

public class Backstreet : MonoBehaviour, IFinish {

    public Animator bandit;
    public Animator player;
    public Slice playerHeadSliceComponent;
    public AudioSource pistilShootSound;

    [SerializeField]
    private Vector2 xForceRange, yForceRange;

    public event EventHandler onEnd;

    public void RemoveEvents() {
        onEnd = null;
    }

    public void Execute() {
        pistilShootSound.Play();
        bandit.Play("shot");
        player.Play("die");
        playerHeadSliceComponent.WakeUP(xForceRange, yForceRange, true);

        // The delayed raise is scheduled only if onEnd has a subscriber when Execute runs. It
        // fires after 1.5 seconds.
        if (onEnd != null) {
            StartCoroutine(ShowScoreWindow());
        }
    }

    IEnumerator ShowScoreWindow() {
        yield return new WaitForSeconds(1.5f);
        onEnd(null, null);
    }

}
