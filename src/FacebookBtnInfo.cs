/*
 * Holds references to one leaderboard row's labels, picture and background sprite.
 */
using UnityEngine;

public class FacebookBtnInfo : MonoBehaviour {
	public UILabel uiLabel_UserName;
	public UILabel uiLabel_Score;
	public UILabel uiLabel_Rank;
	public UITexture uiTexture_UserPic;
	public UISlicedSprite uiss_BackGround;
}
