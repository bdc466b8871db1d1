/*
 * PromotionInfo is a serializable record for one promotion: the item it targets through several
 * type fields, a description, a thumbnail name, a discount and a button type. PromotionClass
 * groups these records into five lists by category. PromotionController exposes one PromotionClass
 * as a public field, so Unity serializes the lists with the component.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


[Serializable]
public class PromotionInfo
{
	public string playerCharacters;
	
	public UpgradeBtnController.UtilityType upgardUtilityType;
	
	public int iapPackageNum;
	
	public StoreUtil.UtilityType storeUtilityType;
	
	public PowerupsController.PowerupType powerUpType;
	
	
	public string desc;
	
	public string thumbNailName;
	
	public float discount;
	
	public PromotionBtnType promotionBtnType;

}

[Serializable]
public class PromotionClass
{
	public List<PromotionInfo> charPromotionInfo;
	
	public List<PromotionInfo> charUpgradePromotionInfo;
	
	public List<PromotionInfo> storePromotionInfo;
	
	public List<PromotionInfo> iapPromotionInfo;
	
	public List<PromotionInfo> consumablePromotionInfo;
	
	
}

public class PromotionController : MonoBehaviour {
	
	public PromotionClass PromotionClassList = new PromotionClass();
	
	void genPromotion()
	{
		int index = UnityEngine.Random.Range(0,3);
		
		if(index == 0)
		{
			
		}
		else if(index == 1)
		{
			
			
		}
		else if(index == 2)
		{
			
		}
		
			
	}
	
	void promoteCharType()
	{
		// Positive while the stored stamp is still ahead of the current time; DateTime.Parse
		// throws a FormatException if the stored string is not a parseable date.
		float totalSec = (float)(DateTime.Parse(PlayerData.nextCollectStampTime) - TimeManager.GetCurrentDateTime()).TotalSeconds;
		
		
		if(totalSec<0)
		{
			
		}
		
	}
	
	void promotePowerUpType()
	{
		int index = UnityEngine.Random.Range(0,2);
		
		if(index == 0)
		{
			
		}
		else if(index == 1)
		{
			
			
		}
		
	}
	
	void promoteIAPType()
	{
		int index = UnityEngine.Random.Range(0,5);
		
		
	}
}
