/*
 * Destroys the GameObject it is attached to whenever DestroyMe is called.
 */
using UnityEngine;

public class DestroyMePlease : MonoBehaviour {


	public void DestroyMe() {
		Destroy (gameObject);
	}
}
