using UnityEngine;
using PathologicalGames;

// this script is attached to each obstacle, so when the obstacle
// gets deactivated it gets put back into the pool object

public class ClearCollider : MonoBehaviour
{
	public Vector3 resetPosition;
	
	void  OnTriggerEnter2D ( Collider2D collider  ){
		// Both branches despawn the parent, so each tagged collider must be a direct child of the
		// pooled root object.
		if(collider.transform.tag == "ObstacleEnd"){
			// Despawn the obstacle back into spawn pool
			PoolManager.Pools["MainPool"].Despawn(collider.transform.parent);
		}
		if(collider.transform.tag == "Coin"){
			// Despawn the coin back into spawn pool
			PoolManager.Pools["MainPool"].Despawn(collider.transform.parent);
		}
    }
}
