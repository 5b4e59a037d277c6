using UnityEngine;

// this script is attached to the object tagged SoundController and plays the game's clips by name
public class SoundController : MonoBehaviour {

	public AudioClip[] clips;
	AudioSource audioSource;
	
	void Awake() {
		audioSource = GetComponent<AudioSource>();
	}
	
	public void PlaySound(string clipName) {
		for(int i = 0; i < clips.Length; i++) {
			if(clips[i].name == clipName) {
				audioSource.PlayOneShot(clips[i]);
			}
		}
	}
}
