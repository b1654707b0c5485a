/*
 * Makes a trail follow the first touch: while that touch moves, the object carrying the
 * TrailRenderer is placed at the touch's world position but keeps its own z.
 */
using UnityEngine;

[RequireComponent(typeof(TrailRenderer))]
public class TrailHandler : MonoBehaviour {

	private TrailRenderer trailRenderer;

	private void Awake(){
		trailRenderer = GetComponent<TrailRenderer>();
	}

	private void Update(){
		TouchHandle();
		MouseHandle();
	}

	private void TouchHandle (){
		if (Input.touchCount > 0){
			Touch touch = Input.GetTouch(0);
			if (touch.phase == TouchPhase.Moved) {
				Vector3 tPos = Camera.main.ScreenToWorldPoint(touch.position);
				trailRenderer.transform.position = new Vector3(tPos.x, tPos.y, trailRenderer.transform.position.z);
			}
		}
	}

	private void MouseHandle (){
	}
}
