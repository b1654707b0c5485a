/*
 * Turns the first touch into at most one Swipe event per movement. The position where movement
 * starts is recorded. On a later moving frame, the larger axis of the total offset picks Right,
 * Left, Up or Down. A frame where the touch does not move resets the state and allows another
 * event.
 */
using UnityEngine;

public class SwipeRecognizer : MonoBehaviour {

    public enum Direction {
        Tap = 0,
        Up,
        Down,
        Left,
        Right,
        UpLeft,
        UpRight,
        DownLeft,
        DownRight,
    }

    public static event System.Action<Direction> Swipe;

    bool isSwiping;
    bool isEventSent;
    Vector2 lastPosition;

    void Update() {
        if (Input.touchCount == 0) {
            return;
        }
        // A zero delta counts as stopped, so pausing in the middle of a drag also resets the
        // state.
        if (Input.GetTouch(0).deltaPosition.sqrMagnitude != 0) {
            if (!isSwiping) {
                isSwiping = true;
                lastPosition = Input.GetTouch(0).position;
            }
            else {
                if (isEventSent) {
                    return;
                }
                // With no subscriber nothing is computed and isEventSent stays false, so a
                // listener added mid-swipe can still receive this swipe.
                if (Swipe != null) {
                    Vector2 totalDelta = Input.GetTouch(0).position - lastPosition;
                    // Equal magnitudes go to the vertical branch, so (5, 5) gives Up and (30, -40)
                    // gives Down. Only the four straight directions are raised.
                    if (Mathf.Abs(totalDelta.x) > Mathf.Abs(totalDelta.y)) {
                        if (totalDelta.x > 0) {
                            Swipe(Direction.Right);
                        }
                        else {
                            Swipe(Direction.Left);
                        }
                    }
                    else {
                        if (totalDelta.y > 0) {
                            Swipe(Direction.Up);
                        }
                        else {
                            Swipe(Direction.Down);
                        }
                    }

                    isEventSent = true;
                }
            }
        }
        else {
            isSwiping = false;
            isEventSent = false;
        }
    }
}
