/*
 * Every frame while active, shows PlayerData.currency padded to six digits, so 42 appears as
 * 000042.
 */
using UnityEngine;

public class IAPDisplay : MonoBehaviour{
	
	public UILabel availableCoins;	
	
	public IAPDisplay(){}
	
	private void Update () {
		if (gameObject.transform.gameObject.active == true) 
		{
			availableCoins.text = PlayerData.currency.ToString("D6");
		}
	}
}
