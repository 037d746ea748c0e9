/*
 * Flips the Animator bool named Hiden each time ChangeHidenState is called.
 */
using UnityEngine;

public class PauseButtonController : MonoBehaviour 
{
	public void ChangeHidenState()
	{
		GetComponent<Animator>().SetBool("Hiden",!GetComponent<Animator>().GetBool("Hiden"));
	}
}
