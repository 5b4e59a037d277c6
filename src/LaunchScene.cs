/*
 * Loads gameScene as soon as this launch scene starts.
 */
using UnityEngine;

public class LaunchScene : MonoBehaviour {

	void Start () {
		Application.LoadLevel("gameScene");
	}
	
}
