/*
 * Plays this object's animation once, on the first frame that its parent's Rigidbody2D is
 * non-kinematic, as PartControl.DropMe makes it.
 */
using UnityEngine;

public class FallingImitation : MonoBehaviour {
	Transform parent;
	bool animationPlayed;

	void Start () {
		parent = transform.parent;
	}

	void Update () {
		if(parent.rigidbody2D.isKinematic == false && animationPlayed != true) {
			animation.Play ();
			animationPlayed = true;
		} 


	}
}
