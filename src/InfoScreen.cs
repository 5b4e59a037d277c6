/*
 * Runs the info screen: it tints the backgrounds in the game's current colour, builds the
 * instructions from five localized keys and removes the restore button. Its handlers send back and
 * restore requests to GameController and open two store pages.
 */
using UnityEngine;

public class InfoScreen : MonoBehaviour {

	GameController gameC;
	SoundController soundC;
	public TextMesh explanation;
	public SpriteRenderer[] bgs;
	public GameObject restoreButton;
	
	void Start () {
		gameC = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
		soundC = GameObject.FindGameObjectWithTag("SoundController").GetComponent<SoundController>();
		Color bgColor = gameC.activeColor;
		for(int i = 0; i < bgs.Length; i++) {
			bgs[i].color = bgColor;
		}
		// Blank lines split the text into three groups of one, two and two instruction keys.
		explanation.text = Language.Get("INSTRUCTIONS1") + "\n\n" + Language.Get("INSTRUCTIONS2") + "\n" + Language.Get("INSTRUCTIONS3") + "\n\n" + Language.Get("INSTRUCTIONS4") + "\n" + Language.Get("INSTRUCTIONS5");
		// restoreButton is removed as soon as the screen starts, so RestoreIAPBtn has no button of
		// its own here.
		Destroy(restoreButton);
	}
	
	void BackToMenu() {
		gameC.BackFromInfo();
	}
	
	void ZigZagBtn() {
		soundC.PlaySound("button");
		if(Application.platform == RuntimePlatform.Android) {
			Application.OpenURL("market://details?id=com.telbetor.zigzaggame");
		} else if(Application.platform == RuntimePlatform.IPhonePlayer) {
			Application.OpenURL("https://itunes.apple.com/app/idZIGZAG_APPLE_APP_ID");
		}
	}

	void PinballBtn() {
		soundC.PlaySound("button");
		if(Application.platform == RuntimePlatform.Android) {
			Application.OpenURL("market://details?id=com.telbetor.pinballsniper");
		} else if(Application.platform == RuntimePlatform.IPhonePlayer) {
			Application.OpenURL("https://itunes.apple.com/app/idPINBALL_APPLE_APP_ID");
		}
	}
	
	void RestoreIAPBtn() {
		gameC.ProVersion();
	}
	
}
