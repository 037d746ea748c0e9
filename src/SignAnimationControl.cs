using UnityEngine;

public class SignAnimationControl : MonoBehaviour {
	public int bonusMoney;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnTriggerEnter2D( Collider2D colliderr){
		if(colliderr.tag == "goodPart"){
			GetComponent<Animator>().SetBool("Appear", true);
			if(bonusMoney != 0){
				// A missing "Money" key reads as 0, so the first bonus sets the balance to
				// bonusMoney.
				PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") + bonusMoney);
			}
			// Disabling the trigger stops a second entry from replaying the sign or paying the
			// bonus again.
			collider2D.enabled = false;
		}
	}
}
