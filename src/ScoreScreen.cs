using UnityEngine;
using DG.Tweening;

// this script is attached to the score screen prefab: it shows the finished game and leads back to the menu
public class ScoreScreen : MonoBehaviour {

	GameController gameC;
	public TextMesh scoreText;
	public TextMesh bestText;
	public GameObject newBestGO;
	public GameObject holyGO;
	
	void Start () {
		gameC = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
	}
	
	/// <summary>
	/// Only a set-up screen slides in from x 10; the warm-up copy made at launch stays off screen.
	/// </summary>
	public void Setup(string score, string best, bool isNewHighScore, bool holy) {
		scoreText.text = score;
		bestText.text = best;
		newBestGO.SetActive(isNewHighScore);
		holyGO.SetActive(holy);
		transform.DOMoveX(0, 0.5f, false).SetEase(Ease.OutQuint);
	}
	
	void RestartBtn() {
		gameC.RestartGame();
		transform.DOMoveX(-10, 0.5f, false).SetEase(Ease.InOutQuint).OnComplete(DestroyScreen);
	}
	
	void ShareBtn() {
		gameC.ShareScore();
	}
	
	void DestroyScreen() {
		Destroy(gameObject);
	}
}
