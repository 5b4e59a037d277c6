using UnityEngine;
using PathologicalGames;

/*================
this script is attached to the collider end object. 
when these collide with a point, it means that that obstacle is passed.
this script then has a new obstacle created from the pool object.
=================*/

public class CreateNewCollider : MonoBehaviour
{
	GameController gameC;
	
	// Use this for initialization
	void Start () {
		// An object tagged GameController carrying a GameController component must exist, or this
		// throws.
		gameC = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
	}
	
	// when it hits something
	void  OnTriggerEnter2D ( Collider2D collider  ){
		// Runs once per obstacle end that enters, so each passed obstacle leads to exactly one new
		// one.
		if(collider.transform.tag == "ObstacleEnd"){
			//start event to create the next obstacle in random position
			gameC.CreateNewObstacle();
			
		}
    }
}
