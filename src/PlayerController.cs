/*
 * Singleton set in Awake that caches the Slice on the same GameObject. DestroyEffect wakes that
 * Slice with the given force ranges.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour {

    public Slice sliceComponent;

    private static PlayerController instance;
    public static PlayerController Instance {
        get {
            return instance;
        }
    }

    private void Awake() {
        instance = this;
        sliceComponent = GetComponent<Slice>();
    }

    public void DestroyEffect(Vector2 xForceRange, Vector2 yForceRange) {
        sliceComponent.WakeUP(xForceRange, yForceRange, true);
    }
}
