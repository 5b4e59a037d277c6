using UnityEngine;
using PathologicalGames;

/*================
this script is attached to the collider end object. 
when these collide with a point, it means that that obstacle is passed.
this script then randomly chooses if a coin will appear,
taking it from the pool object.
=================*/

public class CoinCreator : MonoBehaviour
{
	public GameObject coin;
	public Vector3 coinSpawnPos;
	private GameController gameC;
	
	
	void Start () {
		gameC = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
	}
	
	
	void  OnTriggerEnter2D ( Collider2D collider  ){
		// Random.Range with ints excludes the maximum, so it returns 0 or 1, giving a coin about
		// half the time.
		if(collider.transform.tag == "ObstacleEnd" && Random.Range(0, 2) == 0 && !gameC.gameOver){ // if game is going on, at random
			// this part spawns a coin at coinSpawnPos position
			PoolManager.Pools["MainPool"].Spawn(coin.transform, coinSpawnPos, Quaternion.identity);
		}
    }
}
