/*
 * The first time an object tagged player enters the trigger, it breaks the player apart through
 * PlayerController and plays the Construction crush sound. When this object hits the ground, every
 * effect in FxArray is enabled.
 */
using UnityEngine;

public class ColliderTrigger : MonoBehaviour {

    public Construction levelBehaviour;
    public GameObject[] FxArray;
    [Space(10)]
    public Slice slice;


    [SerializeField]
    private Vector2 xForceRange, yForceRange;
    [SerializeField]
    private Vector2 xAForceRange, yAForceRange;


    private bool isCollide;

    private void OnTriggerEnter2D(Collider2D collider) {
        if (isCollide) {
            return;
        }

        if (collider.gameObject.tag == "player") {
            PlayerController.Instance.DestroyEffect(xForceRange, yForceRange);
            isCollide = true;
            levelBehaviour.playerCrushSound.Play();
        }
    }

    private void OnCollisionEnter2D(Collision2D coll) {
        if (coll.gameObject.tag == "ground") {
            // The ground sound is played once for each effect. Ground hits are not guarded by
            // isCollide, so every ground hit repeats this.
            foreach (var fx in FxArray) {
                levelBehaviour.plankCollideWithGround.Play();
                fx.SetActive(true);
            }
        }
    }

}
