/*
 * On the first entry of an object tagged arsenal, calls Gym.DestroyHead. Later entries are
 * ignored.
 */
using UnityEngine;

public class HeadTrigger : MonoBehaviour {

    public Gym levelBehaviour;
    private bool isCollide;

    private void OnTriggerEnter2D(Collider2D collider) {
        if (isCollide) {
            return;
        }
        if (collider.gameObject.tag == "arsenal") {
            isCollide = true;
            levelBehaviour.DestroyHead();
        }
    }
}
