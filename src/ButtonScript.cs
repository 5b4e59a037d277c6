using UnityEngine;

// this script is attached to every button: a press sends TweenSmaller to the button itself,
// a release over it sends the button's message to its target
public class ButtonScript : MonoBehaviour {

	public GameObject target;
	public string message;
	
	void OnMouseDown() {
		SendMessage("TweenSmaller");
	}
	
	void OnMouseUpAsButton() {
		target.SendMessage(message);
	}
}
