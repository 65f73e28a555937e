/*
 * Loads the Main scene when this object's collider is clicked.
 */
using UnityEngine;

public class PlayButton : MonoBehaviour {

	void OnMouseDown () {
		Application.LoadLevel("Main");
	}
}
