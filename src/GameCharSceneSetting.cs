/*
 * Keeps per-bundle game settings set in the Inspector and indexes the entry for the running app.
 * Awake on the first instance turns GameCharSceneInfoList into GameCharSceneMaps keyed by
 * bundleID. Using the current app config's bundleID, it then sets the localization languages,
 * picks the current entry, and builds PricingMaps by charType and missionAchievementMaps by
 * mission key. Each of those steps reads GameCharSceneMaps, so init must run first. Duplicate keys
 * keep the first entry and log a warning, and the getters answer pricing, IAP and achievement
 * lookups from the maps.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class GameCharSceneInfo {
	public string bundleID;
	public GameSeries gameSeries;

	public string ownedChar;
	public string gameScene;
	public List<CharPricingInfo> charPricing;
	public List<IAPInfo> iapInfo;
	public GameControlType gameControlType;
	public List<MissionAchievement> missionAchievementList;
	public string leaderBoardID;
	public TextAsset[] language;
	public bool canContinue;
	public bool canGooglePlayServices;
	public bool isPremium;
}

[System.Serializable]
public class IAPInfo {
	public string packageId;
	public string priceWithCurreny;
}

[System.Serializable]
public class CharPricingInfo {
	public string charType;
	public CurrencyType currencyType;
	public int price;
	/// <summary>
	/// Returned by both getPurchaseCharIAPIndex and charToPackageId.
	/// </summary>
	public string iapIndex;
	/// <summary>
	/// productIdToChar matches against this to map a purchased product back to its charType.
	/// </summary>
	public string productId;
	public string iapPricing;
}

[System.Serializable]
public class MissionAchievement {
	public MissionsController.MissionList missionKey;
	public string missionGoogleKey;
}

public class GameCharSceneSetting : MonoBehaviour {

	public Localization localization;

	public List<GameCharSceneInfo> GameCharSceneInfoList;
	public Dictionary<string, GameCharSceneInfo> GameCharSceneMaps = new Dictionary<string, GameCharSceneInfo>();
	public Dictionary<string, CharPricingInfo> PricingMaps = new Dictionary<string, CharPricingInfo>();
	public Dictionary<MissionsController.MissionList, string> missionAchievementMaps = new Dictionary<MissionsController.MissionList, string>();

	private GameCharSceneInfo currentGameCharSceneInfo;
	private static GameCharSceneSetting _Instance;

	void Awake () {
		if (FindObjectsOfType(typeof(GameCharSceneSetting)).Length > 1)
		{
			// DestroyImmediate(this) removes only this component, not its GameObject.
			DestroyImmediate(this);
			Debug.Log("Double GameCharSceneSetting");
			return;
		}
		
		_Instance = this;
		
		DontDestroyOnLoad(gameObject);

		init();

		updateLocalization();

		initCurrentGameCharSceneInfo();

		initAchievementList();
	}

	public static GameCharSceneSetting GetGameCharSceneSetting()
	{
		return _Instance;
	}

	void Start () {

	}

	void initCurrentGameCharSceneInfo() {
		// The running bundleID must have an entry, or the Dictionary indexer throws
		// KeyNotFoundException and the remaining Awake steps do not run.
		currentGameCharSceneInfo = GameCharSceneMaps[AppConfigController.GetCurrentAppConfig().bundleID];
		for (int i = 0; i < currentGameCharSceneInfo.charPricing.Count; i ++) {
			if (!PricingMaps.ContainsKey(currentGameCharSceneInfo.charPricing[i].charType)) {
				PricingMaps.Add(currentGameCharSceneInfo.charPricing[i].charType, currentGameCharSceneInfo.charPricing[i]);
			} else {
				Debug.LogWarning("Repeated char pricing");
			}
		}
	}

	void init() {
		for (int i = 0; i < GameCharSceneInfoList.Count; i ++) {
			if (!GameCharSceneMaps.ContainsKey(GameCharSceneInfoList[i].bundleID)) {
				GameCharSceneMaps.Add(GameCharSceneInfoList[i].bundleID, GameCharSceneInfoList[i]);
			} else {
				Debug.LogWarning("Repeated Bundle ID");
			}
		}
	}

	void initAchievementList() {
		List<MissionAchievement> missionAchievementList = GameCharSceneMaps[AppConfigController.GetCurrentAppConfig().bundleID].missionAchievementList;
		for (int i = 0; i < missionAchievementList.Count; i ++) {
			if (!missionAchievementMaps.ContainsKey(missionAchievementList[i].missionKey)) {
				missionAchievementMaps.Add(missionAchievementList[i].missionKey, missionAchievementList[i].missionGoogleKey);
			}
			else {
				Debug.LogWarning("Repeated mission Key");
			}
		}
	}

	void updateLocalization() {
		localization.languages = GameCharSceneMaps[AppConfigController.GetCurrentAppConfig().bundleID].language;
	}

	public GameCharSceneInfo getGameCharSceneInfo() {
		return currentGameCharSceneInfo;
	}

	/// <summary>
	/// Unlike the other getters, this has no ContainsKey guard, so an unknown charType throws
	/// KeyNotFoundException.
	/// </summary>
	public CurrencyType getBuyCharCurrencyType(string pp) {
		return PricingMaps[pp].currencyType;
	}

	public string getCharIAPPricing(string pp) {
		if (!PricingMaps.ContainsKey(pp)) {
			return null;
		}
		return PricingMaps[pp].iapPricing;
	}

	public string getPurchaseCharIAPIndex(string pp) {
		if (!PricingMaps.ContainsKey(pp)) {
			return null;
		}
		return PricingMaps[pp].iapIndex;
	}

	/// <summary>
	/// An unknown charType yields a price of 0.
	/// </summary>
	public int getCharPricing(string pp) {
		if (!PricingMaps.ContainsKey(pp)) {
			return 0;
		}
		return PricingMaps[pp].price;
	}

	/// <summary>
	/// Linear scan that returns the first charType whose productId matches, or null if none does.
	/// </summary>
	public string productIdToChar(string itemName) {
		foreach(KeyValuePair<string, CharPricingInfo> ppkvp in PricingMaps) {
			if (ppkvp.Value.productId == itemName) return ppkvp.Key;
		}
		return null;
	}
	
	public string charToPackageId(string charId) {
		if (PricingMaps.ContainsKey(charId)) return PricingMaps[charId].iapIndex;
		return null;
	}

	/// <summary>
	/// Throws KeyNotFoundException for a mission that has no entry in this app's
	/// missionAchievementList.
	/// </summary>
	public string getAchievementGoogleKey(MissionsController.MissionList ml) {
		return missionAchievementMaps[ml];
	}

	public GameSeries getGameSeriesType() {
		return currentGameCharSceneInfo.gameSeries;
	}
}
