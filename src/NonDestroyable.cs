/*
 * Keeps this object alive across scene loads through DontDestroyOnLoad.
 */
using UnityEngine;

public class NonDestroyable : MonoBehaviour
{
	private void Awake(){
		DontDestroyOnLoad(this);
	}
}
