using UnityEngine;
using DG.Tweening;

// this script is a helper tweening for the how to play screen
// it is attached to the "tap to play" sprite

public class FadeInOut : MonoBehaviour {

	private SpriteRenderer thisSprite;
	public SpriteRenderer tapHand;
	
	// Use this for initialization
	void Start () {
		thisSprite = GetComponent<SpriteRenderer>();
		// Starts by fading out, so the sprite should begin fully visible.
		FadeOut();
	}
	
	// fades in
	private void FadeIn() {
		// FadeIn and FadeOut chain each other on completion, an endless cycle of 2 seconds.
		thisSprite.DOFade(1f, 1f).OnComplete(FadeOut);
	}
	
	// fades out
	private void FadeOut() {
		thisSprite.DOFade(0f, 1f).OnComplete(FadeIn);
	}
}
