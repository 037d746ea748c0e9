/*
 * Shop button that spends saved money to unlock one part. The unlock state lives in PlayerPrefs
 * under the part object's name plus "_Unlocked", the same key GameController reads when it builds
 * its spawn pool. Start and BuyThisPart give an unlocked part the same look: a localized button
 * label, a tinted image and hidden image children.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyPart : MonoBehaviour {
	public GameObject partToUnlock;
	public int price;
	public Image relatedPartImage;
	public Text moneyCount;
	// Use this for initialization
	void Start () {
		if(PlayerPrefs.GetInt(partToUnlock.name + "_Unlocked") == 1)
		{
			GetComponentInChildren<Text>().text = Syladex.Localization.GetString("button_Unlocked");
			relatedPartImage.color = new Color(255,255,255,255);
			foreach(Transform child in relatedPartImage.transform)
			{
				child.gameObject.SetActive(false);
			}

		}
	}
	public void BuyThisPart()
	{
		// A missing key reads as 0, so a part that was never bought takes the purchase path.
		if(PlayerPrefs.GetInt(partToUnlock.name + "_Unlocked") == 0)
		{
			
			int money = PlayerPrefs.GetInt("Money");
			// With 120 saved and a price of 100, 20 is written back and shown; with 80 saved,
			// nothing changes.
			if(money >= price)
			{
				money -= price;
				PlayerPrefs.SetInt("Money", money);
				PlayerPrefs.SetInt(partToUnlock.name + "_Unlocked", 1);
				moneyCount.text = money.ToString();
				GetComponentInChildren<Text>().text = Syladex.Localization.GetString("button_Unlocked");
				relatedPartImage.color = new Color(255,255,255,255);
				foreach(Transform child in relatedPartImage.transform)
				{
					child.gameObject.SetActive(false);
				}
			}
			else
			{
				print("Need more gold!");
			}
	
		}
		else
		{
			print("Part already unlocked");
			GetComponentInChildren<Text>().text = Syladex.Localization.GetString("button_Unlocked");
			relatedPartImage.color = new Color(255,255,255,255);
			foreach(Transform child in relatedPartImage.transform)
			{
				child.gameObject.SetActive(false);
			}
		}
	}
}
