/*
 * Moves a pooled obstacle along a fixed left-and-down direction at speed each frame. StopMoving
 * freezes it at game over, and OnSpawned lets it move again on reuse.
 */
using UnityEngine;
using PathologicalGames;

public class ObstacleScript : MonoBehaviour {

	public float speed;
	
	Vector3 movement = new Vector3(-1, -0.2679492f, 0);
	
	bool doMove = true;
	
	void Start () {
		
	}
	
	void OnSpawned() {
		// Pooled copies keep doMove false from the last game's StopMoving, so each spawn turns
		// movement back on.
		doMove = true;
	}
	
	void Update () {
		if(doMove) {
			// smoothDeltaTime includes timeScale, so obstacles speed up along with the game.
			this.transform.Translate(movement * speed * Time.smoothDeltaTime);
		}
	}
	
	void StopMoving() {
		doMove = false;
	}
	
}
