/*
 * Sends a click to the character shop controller, toggling or closing its info display according
 * to the button type set in the inspector.
 */
using UnityEngine;

public class CharacterStoreInfoButton : MonoBehaviour
{
	public BtnType btnType;
	
	private void OnClick()
	{
		switch(btnType) {
			case BtnType.toggle : CharacterShopController.GetInstance().switchInfoDisplay(); break;
			case BtnType.close : CharacterShopController.GetInstance().closeInfoDisplay(); break;
		}
	}
	
	public enum BtnType{toggle,close}
}
