/*
 * The first time the player leaves this trigger, it stops the roll and plays the crusher sound. It
 * freezes the player's body, swaps its sprite and collider for the slice parts, and snaps it
 * upright at forcePoint while the saw runs. Two seconds later the parts are flung along
 * xForceRange with no vertical force, and the saw returns to Idle.
 */
using UnityEngine;
using System.Collections;

public class SawmillTrigger : MonoBehaviour {

    public Sawmill levelBehaviour;
    public SpriteRenderer playerRenderer;
    public GameObject playerSliceParts;
    public BoxCollider2D playerCollider;
    public Transform forcePoint;
    public Animator sawAnimator;
    public Slice sliceComponent;

    [SerializeField]
    private Vector2 xForceRange;

    private bool isCollide;

    private void OnTriggerExit2D(Collider2D collider) {
        if (isCollide) {
            return;
        }
        if (collider.gameObject.tag == "player") {
            levelBehaviour.rollSound.Stop();
            levelBehaviour.roll.Stop();
            levelBehaviour.crusherSound.Play();
            // The body is made kinematic first so physics does not move it after it is
            // repositioned below.
            levelBehaviour.playerRigidbody.isKinematic = true;
            playerRenderer.enabled = false;
            playerCollider.enabled = false;
            playerSliceParts.SetActive(true);
            levelBehaviour.playerRigidbody.transform.rotation = Quaternion.identity;
            levelBehaviour.playerRigidbody.transform.position = forcePoint.position;
            sawAnimator.Play("Working");
            isCollide = true;
            StartCoroutine(AddSawForce());
        }
    }

    IEnumerator AddSawForce() {
        yield return new WaitForSeconds(2f);
        sliceComponent.WakeUP(xForceRange, Vector2.zero, true);
        levelBehaviour.crusherSound.Stop();
        sawAnimator.Play("Idle");
    }
}
