/*
 * Tags a numeric-pad button with the key it stands for: a digit, Enter or Back.
 */
using UnityEngine;

public class NumPadButton : MonoBehaviour
{
	public enum BtnType { ZERO=0, ONE, TWO, THREE, FOUR, FIVE, SIX, SEVEN, EIGHT, NINE, ENTER, BACK};
	
	public BtnType btnType;
	
	private void OnClick()
	{
		
	}
}
