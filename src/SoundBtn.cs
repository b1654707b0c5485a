/*
 * Each click toggles all game audio through AudioListener.volume between 0 and 1 and swaps the
 * icon to match; the state starts as sound on and is not saved.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundBtn : MonoBehaviour {
	[SerializeField]
	private Image icon;

	[SerializeField]
	private Sprite onState;

	[SerializeField]
	private Sprite offState;

	private Button btn;
	
	private bool isSoundOff;

	private void Awake(){
		btn = GetComponent<Button>();
		btn.onClick.AddListener(()=>{
			OnSoundBtnClick();
		});
	}

	private void OnSoundBtnClick(){
		this.isSoundOff = !this.isSoundOff;

		if(this.isSoundOff){
			this.icon.sprite = this.offState;
			AudioListener.volume = 0f;
		} else {
			this.icon.sprite = this.onState;
			AudioListener.volume = 1f;
		}
	}
}
