/*
 * Forwards a press to InputController as one direction; the release callback (false) is ignored,
 * so each press raises one event.
 */
using UnityEngine;

public class InputBtn : MonoBehaviour {
	
	public InputController inputController;
	public InputBtnType inputBtnType;
	
	private void OnPress(bool b)
	{
		pressed(b);
	}
	
	private void pressed(bool b) {
		if(!b) {return;}
		inputController.pressedBtn( inputBtnType );
	}
}
