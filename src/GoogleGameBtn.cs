/*
 * Forwards each click to GoogleGameController.clickedBtn, passing this button's configured
 * googleGameBtnType.
 */
using UnityEngine;
using Holoville.HOTween; 

public class GoogleGameBtn : MonoBehaviour{	
	public GoogleGameBtnType googleGameBtnType;
	
	public GoogleGameBtn(){}
	
	void OnClick(){
		clicked();		
	}
	
	void clicked(){		
		GoogleGameController.GetInstance().clickedBtn(googleGameBtnType);
	}
}
