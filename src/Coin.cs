using UnityEngine;
using PathologicalGames;
using DG.Tweening;

// this script is attached to the coin, it moves the coin automatically
public class Coin : MonoBehaviour
{
	public float speed;
	/// <summary>
	/// This vector is not normalized: its length is about 1.035, so the coin moves slightly faster
	/// than speed.
	/// </summary>
	private Vector3 movement = new Vector3(-1,-0.2679492f,0);
	private bool doMove = true;
	
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if(doMove){
			transform.Translate(movement * speed * Time.smoothDeltaTime);
		}
	}
	
	// called when the Game Object is spawned
	void OnSpawned () {
		// Pooled coins are reused and Start does not run again, so movement stopped by StopMoving
		// is re-enabled here.
		doMove = true;
	}
	
	// Stops the movement of the coin/platform
	void StopMoving() {
		doMove = false;
	}
}
