/*
 * Sizes the main orthographic camera on Awake so that targetWidth pixels, at 100 pixels per unit,
 * span exactly the screen width.
 */
using UnityEngine;

public class CameraScaler : MonoBehaviour {
	[SerializeField]
	private int targetWidth;

	private const int pixelsPerUnit = 100;

	private void Awake(){
		Camera.main.orthographicSize = targetWidth * Screen.height / Screen.width * 0.5f / pixelsPerUnit;
	}
}
