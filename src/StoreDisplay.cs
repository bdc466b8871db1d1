/*
 * Every frame while active, shows PlayerData.currency on the coin label padded to six digits.
 */
using UnityEngine;

public class StoreDisplay : MonoBehaviour{
	
	public UILabel availableCoins;	
	public GameObject backMainMenuBtn;
	public GameObject toCharStoreBtn;
	
	public StoreDisplay(){}
	
	void Update () {
		if (gameObject.transform.gameObject.active == true) 
		{
			availableCoins.text = PlayerData.currency.ToString("D6");
		}
	}
}
