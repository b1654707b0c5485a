/*
 * Runs the car finish. Execute plays the break and spin sounds, starts the car animation and sets
 * isCarMoving so Update eases the car toward carDestination. It also wakes both Slice components
 * with the serialized force ranges. If onEnd has subscribers at that moment, it is raised 1.5
 * seconds later.
 */
using UnityEngine;
using System.Collections;
using System;

public class Autodump : MonoBehaviour, IFinish {

    public GameObject car;
    public Transform carDestination;
    public Animator carAnimator;
    public Slice playerSliceComponent;
    public Slice sChainSliceComponent;

    [Header("Sounds")]
    public AudioSource carIdleSound;
    public AudioSource carSpinSound;
    public AudioSource chainBreakSound;

    [SerializeField]
    private Vector2 xForceRange, yForceRange;

    bool isCarMoving;

    public event EventHandler onEnd;

    public void Execute() {
        chainBreakSound.Play();

        carIdleSound.Stop();
        carSpinSound.Play();
        carAnimator.Play("car_move");
        isCarMoving = true;

        sChainSliceComponent.WakeUP(xForceRange, yForceRange, true);
        playerSliceComponent.WakeUP(xForceRange, yForceRange, true);

        if (onEnd != null) {
            StartCoroutine(ShowScoreWindow());
        }
    }

    public void RemoveEvents() {
        onEnd = null;
    }

    void Update() {
        // The check runs before the move, so the car halts once its x passes a point 4 units short
        // of the destination.
        if (car.transform.position.x >  carDestination.transform.position.x - 4f ) {
            isCarMoving = false;
        }
        if (isCarMoving) {
            Vector3 destination = new Vector3(carDestination.position.x, car.transform.position.y);
            // Lerp by deltaTime closes a fraction of the remaining gap each frame, so the car
            // slows as it nears the target. At 60 fps each step covers about 1/60 of the gap.
            car.transform.position = Vector3.Lerp(car.transform.position, destination, Time.deltaTime);
        }
    }

    IEnumerator ShowScoreWindow() {
        yield return new WaitForSeconds(1.5f);
        onEnd(null, null);
    }
}
