using UnityEngine;

// this script is attached to each item of the shop prefab: tapping it buys its ball colours with gems
public class ShopItem : MonoBehaviour {

	public int price;
	public Color ballColor;
	public Color coreColor;
	
	/// <summary>
	/// Too few gems buys nothing. The menu re-reads gems and colours when the shop closes.
	/// </summary>
	void Buy() {
		int gems = CryptoPlayerPrefs.GetInt("GemCount", 0);
		if(gems >= price) {
			CryptoPlayerPrefs.SetInt("GemCount", gems - price);
			CryptoPlayerPrefsX.SetColor("ActiveBallColor", ballColor);
			CryptoPlayerPrefsX.SetColor("ActiveCoreColor", coreColor);
			GameObject.FindGameObjectWithTag("SoundController").GetComponent<SoundController>().PlaySound("button");
		}
	}
}
