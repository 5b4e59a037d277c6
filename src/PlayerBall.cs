using UnityEngine;
using PathologicalGames;

// this script is attached to the ball: a tap makes it jump, up to three times before it lands,
// and what it touches scores, collects a gem or ends the game
public class PlayerBall : MonoBehaviour {

	public bool gameOver = true;
	public float jumpSpeed;
	public float gravity;
	public SpriteRenderer particles;
	// one colour per colour scheme; index 5 is the holy one
	public Color[] particleColors;
	
	GameController gameC;
	SoundController soundC;
	Vector3 startPos;
	float velocity;
	int jumps = 0;
	
	void Awake() {
		startPos = transform.position;
	}
	
	void Start () {
		gameC = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
		soundC = GameObject.FindGameObjectWithTag("SoundController").GetComponent<SoundController>();
	}
	
	void Update () {
		// In the air the ball rises and falls back to its start height, where the jumps reset.
		if(jumps > 0) {
			velocity -= gravity * Time.smoothDeltaTime;
			transform.Translate(new Vector3(0, velocity * Time.smoothDeltaTime, 0));
			if(transform.position.y <= startPos.y) {
				transform.position = startPos;
				jumps = 0;
			}
		}
	}
	
	public void Jump() {
		if(!gameOver && jumps < 3) {
			jumps++;
			velocity = jumpSpeed;
			soundC.PlaySound("jump");
		}
	}
	
	public void StartNewGame() {
		jumps = 0;
		velocity = 0;
	}
	
	public void RestartGame() {
		transform.position = startPos;
		StartNewGame();
	}
	
	public void SetParticleColors(int colorNo) {
		particles.color = particleColors[colorNo];
	}
	
	void OnTriggerEnter2D(Collider2D collider) {
		if(!gameOver) {
			if(collider.transform.tag == "ObstacleEnd") {
				gameC.AddPoints(1);
			}
			if(collider.transform.tag == "Coin") {
				soundC.PlaySound("coin");
				gameC.CollectedGem();
				PoolManager.Pools["MainPool"].Despawn(collider.transform.parent);
			}
			if(collider.transform.tag == "Obstacle") {
				gameOver = true;
				soundC.PlaySound("gameover");
				gameC.StartCoroutine("GameOver");
			}
		}
	}
}
