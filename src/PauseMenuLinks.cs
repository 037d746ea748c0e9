/*
 * Each time this object is enabled, it shows one randomly chosen icon and hides the rest; integer
 * Random.Range never returns the array length.
 */
using UnityEngine;

public class PauseMenuLinks : MonoBehaviour 
{
	public GameObject[] advertisingIcons;

	void OnEnable ()
	{
		int pickrandom = Random.Range(0,advertisingIcons.Length);
		int i = 0;
		foreach(GameObject icon in advertisingIcons)
		{
			if(pickrandom == i)
			{
				icon.SetActive(true);
			}
			else
			{
				icon.SetActive(false);
			}
			i++;
		}
	}
}
