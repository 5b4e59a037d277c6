/*
 * Sends menu button releases to GameController by buttonName: "noads" buys or restores pro, and
 * the rest open rate, shop, leaderboard or achievements. Each release also scales the button back
 * from 0.85 to 1; an unknown name only rescales.
 */
using UnityEngine;
using DG.Tweening;

public class MenuBtn : MonoBehaviour {

	GameController gameC;
	public string buttonName;
	
	void Start() {
		gameC = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
	}
	
	
	void ReleasedBtn() {
		TweenBigger();
		switch(buttonName) {
			case "noads":
				gameC.ProVersion();
			break;
			case "rate":
				gameC.RateBtn();
			break;
			case "shop":
				gameC.ShopScreen();
			break;
			case "leaderboard":
				gameC.ShowLeaderboards();
			break;
			case "achievements":
				gameC.ShowAchievements();
			break;
		}
	}
	
	void TweenSmaller() {
		transform.DOScale(new Vector3(0.85f, 0.85f, 1), 0.1f);
	}
	void TweenBigger() {
		transform.DOScale(new Vector3(1, 1, 1), 0.1f);
	}

}
