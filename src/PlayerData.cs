/*
 * Persists the player's progress, settings, inventory, characters, maths-quiz history and in-app
 * prices in Unity PlayerPrefs through static properties and methods. Most values are turned into
 * strings and passed through Encrypt and Decrypt, which share _key. Every reader of a key must
 * therefore decrypt what its writer encrypted. A getter returns a fixed default when its key is
 * absent, and most setters call PlayerPrefs.Save right after writing. Several keys append
 * currentCharacter, so what they read depends on that property. The coin balance also keeps hash
 * records beside its encrypted value and checks them on every read.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms.GameCenter;
using System;
using System.Collections.Generic;
using System.Linq;

public static class PlayerData
{
	/// <summary>
	/// Key handed to every TEA call in Encrypt and Decrypt. Data written under one key would no
	/// longer decrypt to the text that the Int32, Single and Boolean parses below expect if the key
	/// changed.
	/// </summary>
	private static string _key = "YOUR_TEA_KEY_16C";

	/// <summary>
	/// Builds a new TEA object on each call, so no cipher state is carried between reads and
	/// writes.
	/// </summary>
	private static string Encrypt (String data)
	{
		TEA tea = new TEA ();
		return tea.Encrypt (data, _key);
	}

	private static string Decrypt (String data)
	{
		TEA tea = new TEA ();
		return tea.Decrypt (data, _key);
	}

	/// <summary>
	/// Raised only by the settingsSoundVolume setter, with the new value, after that value has been
	/// saved.
	/// </summary>
	public static event Action<float> OnSoundVolumeChanged;

	// Misc. -----------------------------------------------
	public static int highestScore {
		// Every numeric getter in this class has this shape. A missing key yields the default,
		// here 0. Otherwise the stored string is decrypted and parsed, and decrypted text that is
		// not an integer makes Int32.Parse throw.
		get {
			if (PlayerPrefs.HasKey ("highestScore")) {
				return Int32.Parse (Decrypt (PlayerPrefs.GetString ("highestScore")));
			} else {
				return 0;
			}
		}
		// The setter stores the encrypted decimal text and saves at once, so each assignment is a
		// disk write. An increment such as highestScore++ does a decrypting read and then an
		// encrypting write.
		set {
			PlayerPrefs.SetString ("highestScore", Encrypt (value.ToString ()));
			PlayerPrefs.Save ();
		}
	}


	public static int highestScoreWithSpin {
		get {
			if (PlayerPrefs.HasKey ("highestScoreWithSpin")) {
				return Int32.Parse (Decrypt (PlayerPrefs.GetString ("highestScoreWithSpin")));
			} else {
				return 0;
			}
		}
		set {
			PlayerPrefs.SetString ("highestScoreWithSpin", Encrypt (value.ToString ()));
			PlayerPrefs.Save ();
		}
	}

	public static int highestScoreWithSwing {
		get {
			if (PlayerPrefs.HasKey ("highestScoreWithSwing")) {
				return Int32.Parse (Decrypt (PlayerPrefs.GetString ("highestScoreWithSwing")));
			} else {
				return 0;
			}
		}
		set {
			PlayerPrefs.SetString ("highestScoreWithSwing", Encrypt (value.ToString ()));
			PlayerPrefs.Save ();
		}
	}

	public static int highestScoreWithTwirl {
		get {
			if (PlayerPrefs.HasKey ("highestScoreWithTwirl")) {
				return Int32.Parse (Decrypt (PlayerPrefs.GetString ("highestScoreWithTwirl")));
			} else {
				return 0;
			}
		}
		set {
			PlayerPrefs.SetString ("highestScoreWithTwirl", Encrypt (value.ToString ()));
			PlayerPrefs.Save ();
		}
	}

	/// <summary>
	/// Kept apart from highestScore under its own key, with the same 0 default and the same
	/// encrypted storage.
	/// </summary>
	public static int pendToPostHighestScore {
		get {
			if (PlayerPrefs.HasKey ("pendToPostHighestScore")) {
				return Int32.Parse (Decrypt (PlayerPrefs.GetString ("pendToPostHighestScore")));
			} else {
				return 0;
			}
		}
		set {
			PlayerPrefs.SetString ("pendToPostHighestScore", Encrypt (value.ToString ()));
			PlayerPrefs.Save ();
		}
	}

	public static int longestRun {
		get {
			if (PlayerPrefs.HasKey ("longestRun")) {
				return Int32.Parse (Decrypt (PlayerPrefs.GetString ("longestRun")));
			} else {
				return 0;
			}
		}
		set {
			PlayerPrefs.SetString ("longestRun", Encrypt (value.ToString ()));
			PlayerPrefs.Save ();
		}
	}

	public static int mostCoins {
		get {
			if (PlayerPrefs.HasKey ("mostCoins")) {
				return Int32.Parse (Decrypt (PlayerPrefs.GetString ("mostCoins")));
			} else {
				return 0;
			}
		}
		set {
			PlayerPrefs.SetString ("mostCoins", Encrypt (value.ToString ()));
			PlayerPrefs.Save ();
		}
	}

	public static int totalGames {
		get {
			if (PlayerPrefs.HasKey ("totalGames")) {
				return Int32.Parse (Decrypt (PlayerPrefs.GetString ("totalGames")));
			} else {
				return 0;
			}
		}
		set {
			PlayerPrefs.SetString ("totalGames", Encrypt (value.ToString ()));
			PlayerPrefs.Save ();
		}
	}

	public static int totalDistance {
		get {
			if (PlayerPrefs.HasKey ("totalDistance")) {
				return Int32.Parse (Decrypt (PlayerPrefs.GetString ("totalDistance")));
			} else {
				return 0;
			}
		}
		set {
			PlayerPrefs.SetString ("totalDistance", Encrypt (value.ToString ()));
			PlayerPrefs.Save ();
		}
	}

	public static int totalCoins {
		get {
			if (PlayerPrefs.HasKey ("totalCoins")) {
				return Int32.Parse (Decrypt (PlayerPrefs.GetString ("totalCoins")));
			} else {
				return 0;
			}
		}
		set {
			PlayerPrefs.SetString ("totalCoins", Encrypt (value.ToString ()));
			PlayerPrefs.Save ();
		}
	}

	/// <summary>
	/// The coin balance is spread over three keys. aCoins holds the encrypted amount, cCoins holds
	/// a GameController.GetMd5Hash of its plain text, and eeset holds a hash of the cCoins string.
	/// The getter checks this chain and the setter rewrites all three.
	/// </summary>
	public static int currency {
		get {
			int coin = 0;
			// Without cCoins the balance has never been written in the hashed form. In that case a
			// value stored under availableCoins is read, capped and written back through the
			// setter. With neither key the result is 0.
			if (!PlayerPrefs.HasKey ("cCoins")) {
				if (PlayerPrefs.HasKey ("availableCoins")) {
					coin = Int32.Parse (Decrypt (PlayerPrefs.GetString ("availableCoins")));
					// Amounts above 50,000,000 in availableCoins are replaced by 500. For example,
					// 60,000,000 becomes 500 while 49,000,000 is kept.
					if (coin > 50000000) {
						coin = 500;
					}
					// Assigning the property runs the setter below, which creates aCoins, cCoins
					// and eeset, so the next read takes the checked branch.
					currency = coin;
				}	
			} else if (PlayerPrefs.HasKey ("aCoins")) {
				var encryptCoin = Decrypt (PlayerPrefs.GetString ("aCoins")); 
				coin = Int32.Parse (encryptCoin);
				// Both links must verify: the decrypted aCoins text against cCoins, and the cCoins
				// string against eeset. If either check fails, the balance read is dropped to 0.
				if (!GameController.VerifyMd5Hash (encryptCoin, PlayerPrefs.GetString ("cCoins")) || !GameController.VerifyMd5Hash (PlayerPrefs.GetString ("cCoins"), PlayerPrefs.GetString ("eeset"))) {
					coin = 0;
					GameObject gameObj = null;
					gameObj.name = string.Empty;
				} else {
				}
			} else {
			}
			return coin;
		}
		set {
			int coin = value;
			// Values above 500,000,000 are stored as 500; for example, 600,000,000 is saved as
			// 500.
			if (coin > 500000000) {
				coin = 500;
			}
			PlayerPrefs.SetString ("aCoins", Encrypt (coin.ToString ()));
			PlayerPrefs.SetString ("cCoins", GameController.GetMd5Hash (coin.ToString ()));
			// cCoins has to be written before this line, because eeset is the hash of the cCoins
			// string read back here.
			PlayerPrefs.SetString ("eeset", GameController.GetMd5Hash (PlayerPrefs.GetString ("cCoins")));
			PlayerPrefs.Save ();
		}
	}
		
	public static int highestMultiplier {
		get {
			if (PlayerPrefs.HasKey ("highestMultiplier")) {
				return Int32.Parse (Decrypt (PlayerPrefs.GetString ("highestMultiplier")));
			} else {
				return 0;
			}
		}
		set {
			PlayerPrefs.SetString ("highestMultiplier", Encrypt (value.ToString ()));
			PlayerPrefs.Save ();
		}
	}

	// Settings --------------------------------------------
	public static float settingsSensitivity {
		// Defaults to 1 when nothing is stored. Floats go through ToString and Single.Parse, and
		// both use the current culture's number format.
		get {
			if (PlayerPrefs.HasKey ("settingsSensitivity")) {
				return Single.Parse (Decrypt (PlayerPrefs.GetString ("settingsSensitivity")));
			} else {
				return 1f;
			}
		}
		set {
			PlayerPrefs.SetString ("settingsSensitivity", Encrypt (value.ToString ()));
			PlayerPrefs.Save ();
		}
	}

	public static float settingsSoundVolume {
		get {
			if (PlayerPrefs.HasKey ("settingsSoundVolume")) {
				return Single.Parse (Decrypt (PlayerPrefs.GetString ("settingsSoundVolume")));
			} else {
				return 1;
			}
		}
		set {
			PlayerPrefs.SetString ("settingsSoundVolume", Encrypt (value.ToString ()));
			PlayerPrefs.Save ();
			// Listeners are notified only after the value is persisted, so a handler that reads
			// settingsSoundVolume sees the new value.
			if (OnSoundVolumeChanged != null)
				OnSoundVolumeChanged.Invoke (value);
		}
	}

	public static float settingsMusicVolume {
		get {
			if (PlayerPrefs.HasKey ("settingsMusicVolume")) {
				return Single.Parse (Decrypt (PlayerPrefs.GetString ("settingsMusicVolume")));
			} else {
				return 1;
			}
		}
		set {
			PlayerPrefs.SetString ("settingsMusicVolume", Encrypt (value.ToString ()));
			PlayerPrefs.Save ();
		}
	}

	// Others ------------------------------------------------
	public static int currentRoadTutorialProgress {
		get {
			if (PlayerPrefs.HasKey ("currentRoadTutorialProgress")) {
				return Int32.Parse (Decrypt (PlayerPrefs.GetString ("currentRoadTutorialProgress")));
			} else {
				// Returns -1 rather than 0 when nothing is stored, so "no record" and step 0 stay
				// distinct values.
				return -1;
			}
		}
		set {
			PlayerPrefs.SetString ("currentRoadTutorialProgress", Encrypt (value.ToString ()));
			PlayerPrefs.Save ();
		}
	}

	// Powerups ----------------------------------------------
	public static int powerupMagnet {
		// Powerup counts and the utility counts that follow are stored once for the player. The
		// helmet, boots and shield levels further down are kept per character instead.
		get {
			if (PlayerPrefs.HasKey ("powerupMagnet")) {
				return Int32.Parse (Decrypt (PlayerPrefs.GetString ("powerupMagnet")));
			} else {
				return 0;
			}
		}
		set {
			PlayerPrefs.SetString ("powerupMagnet", Encrypt (value.ToString ()));
			PlayerPrefs.Save ();
		}
	}

	public static int powerupMegaCoin {
		get {
			if (PlayerPrefs.HasKey ("powerupMegaCoin")) {
				return Int32.Parse (Decrypt (PlayerPrefs.GetString ("powerupMegaCoin")));
			} else {
				return 0;
			}
		}
		set {
			PlayerPrefs.SetString ("powerupMegaCoin", Encrypt (value.ToString ()));
			PlayerPrefs.Save ();
		}
	}

	public static int powerupInvisibility {
		get {
			if (PlayerPrefs.HasKey ("powerupInvisibility")) {
				return Int32.Parse (Decrypt (PlayerPrefs.GetString ("powerupInvisibility")));
			} else {
				return 0;
			}
		}
		set {
			PlayerPrefs.SetString ("powerupInvisibility", Encrypt (value.ToString ()));
			PlayerPrefs.Save ();
		}
	}

	public static int powerupBoost {
		get {
			if (PlayerPrefs.HasKey ("powerupBoost")) {
				return Int32.Parse (Decrypt (PlayerPrefs.GetString ("powerupBoost")));
			} else {
				return 0;
			}
		}
		set {
			PlayerPrefs.SetString ("powerupBoost", Encrypt (value.ToString ()));
			PlayerPrefs.Save ();
		}
	}

	public static int powerupCoinValues {
		get {
			if (PlayerPrefs.HasKey ("powerupCoinValues")) {
				return Int32.Parse (Decrypt (PlayerPrefs.GetString ("powerupCoinValues")));
			} else {
				return 0;
			}
		}
		set {
			PlayerPrefs.SetString ("powerupCoinValues", Encrypt (value.ToString ()));
			PlayerPrefs.Save ();
		}
	}

	public static int powerupExtraSeconds {
		get {
			if (PlayerPrefs.HasKey ("powerupExtraSeconds")) {
				return Int32.Parse (Decrypt (PlayerPrefs.GetString ("powerupExtraSeconds")));
			} else {
				return 0;
			}
		}
		set {
			PlayerPrefs.SetString ("powerupExtraSeconds", Encrypt (value.ToString ()));
			PlayerPrefs.Save ();
		}
	}

	// Utilities ---------------------------------------------
	public static int utilsResurrect {
		get {
			if (PlayerPrefs.HasKey ("utilsResurrect")) {
				return Int32.Parse (Decrypt (PlayerPrefs.GetString ("utilsResurrect")));
			} else {
				return 0;
			}
		}
		set {
			PlayerPrefs.SetString ("utilsResurrect", Encrypt (value.ToString ()));
			PlayerPrefs.Save ();
		}
	}

	public static int utilsAhead1000 {
		get {
			if (PlayerPrefs.HasKey ("utilsAhead1000")) {
				return Int32.Parse (Decrypt (PlayerPrefs.GetString ("utilsAhead1000")));
			} else {
				return 0;
			}
		}
		set {
			PlayerPrefs.SetString ("utilsAhead1000", Encrypt (value.ToString ()));
			PlayerPrefs.Save ();
		}
	}

	public static int utilsAhead2500 {
		get {
			if (PlayerPrefs.HasKey ("utilsAhead2500")) {
				return Int32.Parse (Decrypt (PlayerPrefs.GetString ("utilsAhead2500")));
			} else {
				return 0;
			}
		}
		set {
			PlayerPrefs.SetString ("utilsAhead2500", Encrypt (value.ToString ()));
			PlayerPrefs.Save ();
		}
	}

	public static int utilsExtraSeconds {
		get {
			if (PlayerPrefs.HasKey ("utilsExtraSeconds")) {
				return Int32.Parse (Decrypt (PlayerPrefs.GetString ("utilsExtraSeconds")));
			} else {
				return 0;
			}
		}
		set {
			PlayerPrefs.SetString ("utilsExtraSeconds", Encrypt (value.ToString ()));
			PlayerPrefs.Save ();
		}
	}

	public static int utilsHelmet {
		get {
			// The key is suffixed with currentCharacter. So the same property reads and writes a
			// different level after the current character changes, and each read also evaluates
			// currentCharacter, which may consult the scene settings.
			if (PlayerPrefs.HasKey ("utilsHelmet_" + currentCharacter)) {
				return Int32.Parse (Decrypt (PlayerPrefs.GetString ("utilsHelmet_" + currentCharacter)));
			} else {
				return 0;
			}
		}
		set {
			PlayerPrefs.SetString ("utilsHelmet_" + currentCharacter, Encrypt (value.ToString ()));
			PlayerPrefs.Save ();
		}
	}

	public static int utilsBoots {
		get {
			if (PlayerPrefs.HasKey ("utilsBoots_" + currentCharacter)) {
				return Int32.Parse (Decrypt (PlayerPrefs.GetString ("utilsBoots_" + currentCharacter)));
			} else {
				return 0;
			}
		}
		set {
			PlayerPrefs.SetString ("utilsBoots_" + currentCharacter, Encrypt (value.ToString ()));
			PlayerPrefs.Save ();
		}
	}

	public static int utilsShield {
		get {
			if (PlayerPrefs.HasKey ("utilsShield_" + currentCharacter)) {
				return Int32.Parse (Decrypt (PlayerPrefs.GetString ("utilsShield_" + currentCharacter)));
			} else {
				return 0;
			}
		}
		set {
			PlayerPrefs.SetString ("utilsShield_" + currentCharacter, Encrypt (value.ToString ()));
			PlayerPrefs.Save ();
		}
	}

	public static bool isUtilsHelmetEquipied {
		get {
			if (PlayerPrefs.HasKey ("isUtilsHelmetEquipied_" + currentCharacter)) {
				// Equip flags default to true, so an item counts as equipped for a character until
				// false is written for it. Boolean.Parse accepts the True or False text that
				// bool.ToString produces.
				return Boolean.Parse (Decrypt (PlayerPrefs.GetString ("isUtilsHelmetEquipied_" + currentCharacter)));
			} else {
				return true;
			}
		}
		set {
			PlayerPrefs.SetString ("isUtilsHelmetEquipied_" + currentCharacter, Encrypt (value.ToString ()));
			PlayerPrefs.Save ();
		}
	}

	public static bool isUtilsBootsEquipied {
		get {
			if (PlayerPrefs.HasKey ("isUtilsBootsEquipied_" + currentCharacter)) {
				return Boolean.Parse (Decrypt (PlayerPrefs.GetString ("isUtilsBootsEquipied_" + currentCharacter)));
			} else {
				return true;
			}
		}
		set {
			PlayerPrefs.SetString ("isUtilsBootsEquipied_" + currentCharacter, Encrypt (value.ToString ()));
			PlayerPrefs.Save ();
		}
	}

	public static bool isUtilsShieldEquipied {
		get {
			if (PlayerPrefs.HasKey ("isUtilsShieldEquipied_" + currentCharacter)) {
				return Boolean.Parse (Decrypt (PlayerPrefs.GetString ("isUtilsShieldEquipied_" + currentCharacter)));
			} else {
				return true;
			}
		}
		set {
			PlayerPrefs.SetString ("isUtilsShieldEquipied_" + currentCharacter, Encrypt (value.ToString ()));
			PlayerPrefs.Save ();
		}
	}

	public static bool isFirstTimeInCharStore {
		get {
			if (PlayerPrefs.HasKey ("isFirstTimeInCharStore")) {
				return Boolean.Parse (Decrypt (PlayerPrefs.GetString ("isFirstTimeInCharStore")));
			} else {
				// Defaults to true, so this reads true until false is stored.
				return true;
			}
		}
		set {
			PlayerPrefs.SetString ("isFirstTimeInCharStore", Encrypt (value.ToString ()));
			PlayerPrefs.Save ();
		}
	}

	// Missions --------------------------------------------
	public static bool getMission(MissionsController.MissionList mission) {
		// The mission enum's member name is the key itself, with no prefix, and an absent key
		// means the mission is not achieved.
		string missionName = mission.ToString();
		if (!PlayerPrefs.HasKey(missionName))
			return false;
		return Boolean.Parse(Decrypt(PlayerPrefs.GetString(missionName)));
	}

	public static void setMission(MissionsController.MissionList mission, bool value) {
		PlayerPrefs.SetString(mission.ToString(), Encrypt(value.ToString()));
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Indexes 0 to Length-1 are cast straight to the enum, so this relies on the members being
	/// numbered consecutively from zero. Each index whose flag reads true adds one.
	/// </summary>
	public static int getAchievedMissionCount()
	{
		Array missions = Enum.GetValues(typeof(MissionsController.MissionList));
		int count = 0;
		for (int i = 0; i < missions.Length; i++) {
			if (getMission((MissionsController.MissionList)i)) count++;
		}

		return count;
	}

	/// <summary>
	/// Returns the first mission, in enum order, whose stored flag is not true. It returns NONE
	/// only when the flag at every index reads true.
	/// </summary>
	public static MissionsController.MissionList getNextMission()
	{
		Array missions = Enum.GetValues(typeof(MissionsController.MissionList));
		for (int i = 0; i < missions.Length; i++) {
			if (!getMission((MissionsController.MissionList)i)) return (MissionsController.MissionList)i;
		}

		return MissionsController.MissionList.NONE;
	}

	// Promotion -------------------------------------------
	public static string lastPromotionTime {
		get {
			if (PlayerPrefs.HasKey ("lastPromotionTime")) {
				// Time strings are encrypted as given and returned decrypted without any parsing,
				// and an empty string means nothing has been stored.
				return Decrypt (PlayerPrefs.GetString ("lastPromotionTime"));
			} else {
				return string.Empty;
			}
		}
		set {
			PlayerPrefs.SetString ("lastPromotionTime", Encrypt (value));
			PlayerPrefs.Save ();
		}
	}

	public static string lastBoughtCharTime {
		get {
			if (PlayerPrefs.HasKey ("lastBoughtCharTime")) {
				return Decrypt (PlayerPrefs.GetString ("lastBoughtCharTime"));
			} else {
				return string.Empty;
			}
		}
		set {
			PlayerPrefs.SetString ("lastBoughtCharTime", Encrypt (value));
			PlayerPrefs.Save ();
		}
	}

	// Collect Stamp ----------------------------------------
	public static string firstTimeLoginDate {
		get {
			if (PlayerPrefs.HasKey ("firstTimeLoginDate")) {
				// Same plain-string handling as the promotion times; empty means no date has been
				// recorded.
				return Decrypt (PlayerPrefs.GetString ("firstTimeLoginDate"));
			} else {
				return string.Empty;
			}
		}
		set {
			PlayerPrefs.SetString ("firstTimeLoginDate", Encrypt (value));
			PlayerPrefs.Save ();
		}
	}

	public static int numCollectedStamp {
		get {
			// Stored under the collectedStamp key, which differs from the property's name.
			if (PlayerPrefs.HasKey ("collectedStamp")) {
				return Int32.Parse (Decrypt (PlayerPrefs.GetString ("collectedStamp")));
			} else {
				return 0;
			}
		} set {
			PlayerPrefs.SetString ("collectedStamp", Encrypt (value.ToString ()));
			PlayerPrefs.Save ();
		}
	}

	public static string nextCollectStampTime {
		get {
			if (PlayerPrefs.HasKey ("nextCollectStampTime")) {
				return Decrypt (PlayerPrefs.GetString ("nextCollectStampTime"));
			} else {
				return string.Empty;
			}
		}
		set {
			PlayerPrefs.SetString ("nextCollectStampTime", Encrypt (value));
			PlayerPrefs.Save ();
		}
	}

	// Killer ----------------------------------------------
	public static int numKillsBySlideFail {
		get {
			if (PlayerPrefs.HasKey ("numKillsBySlideFail")) {
				return Int32.Parse (Decrypt (PlayerPrefs.GetString ("numKillsBySlideFail")));
			} else {
				return 0;
			}
		}
		set {
			PlayerPrefs.SetString ("numKillsBySlideFail", Encrypt (value.ToString ()));
			PlayerPrefs.Save ();
		}
	}

	public static int numKillsByGap {
		get {
			if (PlayerPrefs.HasKey ("numKillsByGap")) {
				return Int32.Parse (Decrypt (PlayerPrefs.GetString ("numKillsByGap")));
			} else {
				return 0;
			}
		}
		set {
			PlayerPrefs.SetString ("numKillsByGap", Encrypt (value.ToString ()));
			PlayerPrefs.Save ();
		}
	}

	public static int numOfKillsByCrash {
		get {
			if (PlayerPrefs.HasKey ("numOfKillsByCrash")) {
				return Int32.Parse (Decrypt (PlayerPrefs.GetString ("numOfKillsByCrash")));
			} else {
				return 0;
			}
		}
		set {
			PlayerPrefs.SetString ("numOfKillsByCrash", Encrypt (value.ToString ()));
			PlayerPrefs.Save ();
		}
	}

	// Characters ------------------------------------------
	public static string currentCharacter {
		get {
			if (PlayerPrefs.HasKey ("currentCharacter")) {
				// Saved unencrypted, unlike most values here. With no stored choice, the owned
				// character from the scene settings is returned, and that fallback is not written
				// back.
				return PlayerPrefs.GetString ("currentCharacter");
			} else {
				return GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo().ownedChar;
			}
		}
		set {
			PlayerPrefs.SetString ("currentCharacter", value);
			PlayerPrefs.Save ();
		}
	}

	public static string nextCharacter {
		get {
			if (PlayerPrefs.HasKey ("nextCharacter")) {
				// Plain text like currentCharacter; empty when nothing is set.
				return PlayerPrefs.GetString ("nextCharacter");
			} else {
				return string.Empty;
			}
		}
		set {
			PlayerPrefs.SetString ("nextCharacter", value);
			PlayerPrefs.Save ();
		}
	}

	public static bool isAllCharactersUnlocked {
		get {
			// Reads true only when the key exists and decrypts to exactly True, the text
			// bool.ToString writes. Anything else, including a missing key, gives false instead of
			// a parse error.
			if (PlayerPrefs.HasKey ("isAllCharactersUnlocked") && Decrypt (PlayerPrefs.GetString ("isAllCharactersUnlocked")) == "True") {
				return true;
			}
			return false;
		}
		set {
			Debug.Log (value.ToString ());
			PlayerPrefs.SetString ("isAllCharactersUnlocked", Encrypt (value.ToString ()));
			PlayerPrefs.Save ();
		}
	}

	public static int numCharactersUnlocked {
		get {
			// Maintained by setCharacterUnlocked. Assigning it directly can make it disagree with
			// the stored per-character unlock flags.
			if (PlayerPrefs.HasKey ("numCharactersUnlocked")) {
				return Int32.Parse (Decrypt (PlayerPrefs.GetString ("numCharactersUnlocked")));
			} else {
				return 0;
			}
		}
		set {
			PlayerPrefs.SetString ("numCharactersUnlocked", Encrypt (value.ToString ()));
			PlayerPrefs.Save ();
		}
	}

	public static bool isCharacterBuyable(string character)
	{
		// Reads the flag that setCharacterUnlocked writes alongside the unlock flag; false when
		// absent.
		string key = character;
		if (!PlayerPrefs.HasKey("isCharacterBuyable_" + key))
			return false;
		return Boolean.Parse(Decrypt(PlayerPrefs.GetString("isCharacterBuyable_" + key)));
	}

	public static bool getCharacterUnlocked(string character)
	{
		// When the scene info is premium, every character reports unlocked without reading
		// storage. Otherwise the unlock flag is stored under the bare character name.
		GameCharSceneInfo gcsi = GameCharSceneSetting.GetGameCharSceneSetting ().getGameCharSceneInfo ();
		if (gcsi.isPremium) {
			return true;
		}

		string key = character;
		if (!PlayerPrefs.HasKey(key))
			return false;
		return Boolean.Parse(Decrypt(PlayerPrefs.GetString(key)));
	}

	public static void setCharacterUnlocked(string character, bool value) {
		// The count changes only when the flag actually changes, so unlocking an already-unlocked
		// character leaves it alone. Because the check goes through getCharacterUnlocked, in
		// premium mode an unlock never adds to the count while a lock still subtracts. Both the
		// buyable flag and the unlock flag are then set to the same value.
		if (value && !getCharacterUnlocked(character)) {
			numCharactersUnlocked++;
		} else if (!value && getCharacterUnlocked(character)) {
			numCharactersUnlocked--;
		}

		PlayerPrefs.SetString("isCharacterBuyable_" + character.ToString(), Encrypt(value.ToString()));
		PlayerPrefs.SetString(character.ToString(), Encrypt(value.ToString()));
		PlayerPrefs.Save();
	}

	public static int numCharacterUsed {
		get {
			// Per-character use count, keyed on currentCharacter like the equipment levels.
			if (PlayerPrefs.HasKey ("numCharacterUsedInGame_" + currentCharacter)) {
				return Int32.Parse (Decrypt (PlayerPrefs.GetString ("numCharacterUsedInGame_" + currentCharacter)));
			} else {
				return 0;
			}
		}
		set {
			PlayerPrefs.SetString ("numCharacterUsedInGame_" + currentCharacter, Encrypt (value.ToString ()));
			PlayerPrefs.Save ();
		}
	}

	public static CharactarData GetCharacterData (string playerCharacter) {
		// Reads the three equipment levels for any named character directly, not through
		// currentCharacter. It uses the same key names as utilsHelmet, utilsBoots and utilsShield,
		// and missing levels are 0.
		return new CharactarData {
			helmetLv = PlayerPrefs.HasKey ("utilsHelmet_" + playerCharacter) ? Int32.Parse (Decrypt (PlayerPrefs.GetString ("utilsHelmet_" + playerCharacter))) : 0,
			bootsLv = PlayerPrefs.HasKey ("utilsBoots_" + playerCharacter) ? Int32.Parse (Decrypt (PlayerPrefs.GetString ("utilsBoots_" + playerCharacter))) : 0,
			shieldLv = PlayerPrefs.HasKey ("utilsShield_" + playerCharacter) ? Int32.Parse (Decrypt (PlayerPrefs.GetString ("utilsShield_" + playerCharacter))) : 0,
		};
	}

	public static int GetNumCharacterUsed (string playerCharacter) {
		// Counterpart of numCharacterUsed that takes an explicit character name instead of
		// currentCharacter.
		return PlayerPrefs.HasKey ("numCharacterUsedInGame_" + playerCharacter) ? Int32.Parse (Decrypt (PlayerPrefs.GetString ("numCharacterUsedInGame_" + playerCharacter))) : 0;
	}

	// Review ---------------------------------------------
	public static string nextReviewTime {
		get {
			if (PlayerPrefs.HasKey ("nextReviewTime")) {
				return Decrypt (PlayerPrefs.GetString ("nextReviewTime"));
			} else {
				return string.Empty;
			}
		}
		set {
			PlayerPrefs.SetString ("nextReviewTime", Encrypt (value));
			PlayerPrefs.Save ();
		}
	}

	public static bool isReviewed {
		get {
			// Keyed by the app version from AppConfigController. A different version therefore
			// reads a key that has not been written yet and returns false.
			if (PlayerPrefs.HasKey ("isReviewed_" + AppConfigController.GetCurrentAppConfig ().version)) {
				return Boolean.Parse (Decrypt (PlayerPrefs.GetString ("isReviewed_" + AppConfigController.GetCurrentAppConfig ().version)));
			} else {
				return false;
			}
		}
		set {
			PlayerPrefs.SetString ("isReviewed_" + AppConfigController.GetCurrentAppConfig ().version, Encrypt (value.ToString ()));
			PlayerPrefs.Save ();
		}
	}

	public static bool lastTimeHaveSentAchievement {
		get {
			if (PlayerPrefs.HasKey ("lastTimeHaveSentAchievement")) {
				return Boolean.Parse (Decrypt (PlayerPrefs.GetString ("lastTimeHaveSentAchievement")));
			} else {
				return false;
			}
		}
		set {
			PlayerPrefs.SetString ("lastTimeHaveSentAchievement", Encrypt (value.ToString ()));
			PlayerPrefs.Save ();
		}
	}

	//Maths -------------------------------------
	public static int totalAttemptMathsQuestion {
		get {
			if (PlayerPrefs.HasKey ("totalAttemptMathsQuestion")) {
				return Int32.Parse (Decrypt (PlayerPrefs.GetString ("totalAttemptMathsQuestion")));
			} else {
				return 0;
			}
		}
		set {
			PlayerPrefs.SetString ("totalAttemptMathsQuestion", Encrypt (value.ToString ()));
			PlayerPrefs.Save ();
		}
	}

	public static int totalCorrectMathsQuestion {
		get {
			// Also serves as the count of earlier answers that addAverageCorrectTime uses to
			// weight the stored mean.
			if (PlayerPrefs.HasKey ("totalCorrectMathsQuestion")) {
				return Int32.Parse (Decrypt (PlayerPrefs.GetString ("totalCorrectMathsQuestion")));
			} else {
				return 0;
			}
		}
		set {
			PlayerPrefs.SetString ("totalCorrectMathsQuestion", Encrypt (value.ToString ()));
			PlayerPrefs.Save ();
		}
	}

	public static int totalQuizReward {
		get {
			if (PlayerPrefs.HasKey ("totalQuizReward")) {
				return Int32.Parse (Decrypt (PlayerPrefs.GetString ("totalQuizReward")));
			} else {
				return 0;
			}
		}
		set {
			PlayerPrefs.SetString ("totalQuizReward", Encrypt (value.ToString ()));
			PlayerPrefs.Save ();
		}
	}

	public static int totalSurvival {
		get {
			if (PlayerPrefs.HasKey ("totalSurvival")) {
				return Int32.Parse (Decrypt (PlayerPrefs.GetString ("totalSurvival")));
			} else {
				return 0;
			}
		}
		set {
			PlayerPrefs.SetString ("totalSurvival", Encrypt (value.ToString ()));
			PlayerPrefs.Save ();
		}
	}

	public static int ConsecutiveCorrectMathsQuestion {
		get {
			if (PlayerPrefs.HasKey ("ConsecutiveCorrectMathsQuestion")) {
				return Int32.Parse (Decrypt (PlayerPrefs.GetString ("ConsecutiveCorrectMathsQuestion")));
			} else {
				return 0;
			}
		}
		set {
			PlayerPrefs.SetString ("ConsecutiveCorrectMathsQuestion", Encrypt (value.ToString ()));
			PlayerPrefs.Save ();
		}
	}

	public static int ConsecutiveCorrectMathsQuestionHalfTime {
		get {
			if (PlayerPrefs.HasKey ("ConsecutiveCorrectMathsQuestionHalfTime")) {
				return Int32.Parse (Decrypt (PlayerPrefs.GetString ("ConsecutiveCorrectMathsQuestionHalfTime")));
			} else {
				return 0;
			}
		}
		set {
			PlayerPrefs.SetString ("ConsecutiveCorrectMathsQuestionHalfTime", Encrypt (value.ToString ()));
			PlayerPrefs.Save ();
		}
	}

	public static int ConsecutiveCorrectMathsQuestionThirdTime {
		get {
			if (PlayerPrefs.HasKey ("ConsecutiveCorrectMathsQuestionThirdTime")) {
				return Int32.Parse (Decrypt (PlayerPrefs.GetString ("ConsecutiveCorrectMathsQuestionThirdTime")));
			} else {
				return 0;
			}
		}
		set {
			PlayerPrefs.SetString ("ConsecutiveCorrectMathsQuestionThirdTime", Encrypt (value.ToString ()));
			PlayerPrefs.Save ();
		}
	}

	public static int getAttemptMathsQuestion (IncidentController.IncidentType incident)
	{
		// Per-incident counters use the enum member's name plus a fixed suffix as the key, so each
		// incident type keeps its own attempt count.
		if (PlayerPrefs.HasKey (incident.ToString () + "AttemptMathsQuestion")) {

			return Int32.Parse (Decrypt (PlayerPrefs.GetString (incident.ToString () + "AttemptMathsQuestion")));
		} else {
			return 0;
		}
	}

	public static void addAttemptMathsQuestion (IncidentController.IncidentType incident)
	{
		// Read-modify-write: a missing counter reads as 0, so the first call stores 1.
		PlayerPrefs.SetString (incident.ToString () + "AttemptMathsQuestion", Encrypt ((getAttemptMathsQuestion (incident) + 1).ToString ()));
		PlayerPrefs.Save ();
	}

	public static int getCorrectMathsQuestion (IncidentController.IncidentType incident)
	{
		if (PlayerPrefs.HasKey (incident.ToString () + "CorrectMathsQuestion")) {
			return Int32.Parse (Decrypt (PlayerPrefs.GetString (incident.ToString () + "CorrectMathsQuestion")));
		} else {
			return 0;
		}
	}

	public static void addCorrectMathsQuestion (IncidentController.IncidentType incident)
	{
		PlayerPrefs.SetString (incident.ToString () + "CorrectMathsQuestion", Encrypt ((getCorrectMathsQuestion (incident) + 1).ToString ()));
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// Running mean of the time taken by correct answers; 0 when nothing is stored.
	/// </summary>
	public static float getAverageCorrectTime()
	{
		if (PlayerPrefs.HasKey("AverageCorrectTime"))
		{
			return float.Parse(Decrypt(PlayerPrefs.GetString("AverageCorrectTime")));
		}
		else
		{
			return 0;
		}
	}

	public static void addAverageCorrectTime(float second)
	{
		// Folds one time into the mean, using the current totalCorrectMathsQuestion as the number
		// of earlier answers, so call it before that total is incremented. For example, a mean of
		// 4 over 3 answers plus an 8-second answer gives (4*3+8)/4 = 5.
		PlayerPrefs.SetString("AverageCorrectTime", 
		                      Encrypt(((getAverageCorrectTime() * totalCorrectMathsQuestion + second) / (totalCorrectMathsQuestion + 1)).ToString()));
		PlayerPrefs.Save();
	}

	public static int mathsRating {
		get {
			if (PlayerPrefs.HasKey ("mathsRating")) {
				return Int32.Parse (Decrypt (PlayerPrefs.GetString ("mathsRating")));
			} else {
				return 0;
			}
		}
		set {
			// Negative ratings are clamped before saving; for example, -5 is stored as 0.
			if (value < 0)
				value = 0;
			PlayerPrefs.SetString ("mathsRating", Encrypt (value.ToString ()));
			PlayerPrefs.Save ();
		}
	}

	/// <summary>
	/// Removes the rating, the average time, the overall attempt and correct totals, and each
	/// incident's pair of counters. The wrong-answer history, run records, quiz reward, survival
	/// and consecutive counters are kept. No Save is called here.
	/// </summary>
	public static void resetMathsData ()
	{
		if (PlayerPrefs.HasKey ("mathsRating")) {
			PlayerPrefs.DeleteKey ("mathsRating");
		}

		if (PlayerPrefs.HasKey ("AverageCorrectTime")) {
			PlayerPrefs.DeleteKey ("AverageCorrectTime");
		}

		if (PlayerPrefs.HasKey ("totalAttemptMathsQuestion")) {
			PlayerPrefs.DeleteKey ("totalAttemptMathsQuestion");
		}
			
		if (PlayerPrefs.HasKey ("totalCorrectMathsQuestion")) {
			PlayerPrefs.DeleteKey ("totalCorrectMathsQuestion");
		}

		// Looks up incident names by index 0 to n-1, so this relies on the incident enum being
		// numbered consecutively from zero.
		for (int i = 0; i < Enum.GetNames (typeof(IncidentController.IncidentType)).Length; i++) {
			if (PlayerPrefs.HasKey (Enum.GetName (typeof(IncidentController.IncidentType), i) + "CorrectMathsQuestion")) {
				PlayerPrefs.DeleteKey (Enum.GetName (typeof(IncidentController.IncidentType), i) + "CorrectMathsQuestion");
			}
			if (PlayerPrefs.HasKey (Enum.GetName (typeof(IncidentController.IncidentType), i) + "AttemptMathsQuestion")) {
				PlayerPrefs.DeleteKey (Enum.GetName (typeof(IncidentController.IncidentType), i) + "AttemptMathsQuestion");
			}
		}
	}

	public static string mathsDifficulty {
		get {
			if (PlayerPrefs.HasKey ("mathsDifficulty")) {
				// Stored as plain text, not encrypted, and defaults to Normal.
				return PlayerPrefs.GetString ("mathsDifficulty");
			} else {
				return "Normal";
			}
		}
		set {
			PlayerPrefs.SetString ("mathsDifficulty", value);
			PlayerPrefs.Save ();
		}
	}

	public static List<string> getWrongMathsHistory()
	{
		if (PlayerPrefs.HasKey ("WrongMathsHistory")) {
			// Entries are comma-separated inside one encrypted string. Returns null, not an empty
			// list, when nothing has been saved, so callers must check.
			return Decrypt(PlayerPrefs.GetString ("WrongMathsHistory")).Split (',').ToList ();
		}

		return null;
	}

	public static void addWrongMathsHistory(string question)
	{
		string toSave;
		// getWrongMathsHistory is called only when the key exists, so its null result never
		// reaches the code below.
		if (PlayerPrefs.HasKey ("WrongMathsHistory")) {
			List<string> toSaveArray = getWrongMathsHistory ();

			//limit wrong maths history to save up to 20 question
			if (toSaveArray.Count >= 20) {
				// Keeps at most 20 questions, oldest first. With 20 stored, the first is dropped
				// before the new one is appended, so the list stays at 20.
				toSaveArray.RemoveAt (0);
			}

			toSave = String.Join (",", toSaveArray.ToArray());
			toSave += ("," + question);
		} else {
			toSave = question;
		}
		PlayerPrefs.SetString ("WrongMathsHistory", Encrypt(toSave));
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// Updates two newline-separated lists whose lines hold
	/// correct,attempt,time,formattedTimeStamp,character. The recent list keeps the newest record
	/// first, and the best list is ordered by MathsDisplay.MathsResult.compare. Neither branch
	/// calls PlayerPrefs.Save.
	/// </summary>
	public static void addMathsRunRecord(MathsDisplay.MathsResult result)
	{
		//last 10
		if(PlayerPrefs.HasKey("Last10MathsResult"))
		{
			var lastResults = Decrypt(PlayerPrefs.GetString("Last10MathsResult")).Split('\n');
			// With 10 or more stored lines, everything past the ninth is cut before the new record
			// goes in front, so at most 10 remain. For example, 10 stored becomes 9 kept plus 1
			// new.
			if(lastResults.Length >= 10)
			{
				Array.Resize<string>(ref lastResults, 9);
			}

			var toSave = result.correct.ToString() + ',' + result.attempt.ToString() + ',' + result.time.ToString() + ',' + result.formattedTimeStamp + ',' + result.character + '\n' +
				String.Join("\n", lastResults);

			PlayerPrefs.SetString("Last10MathsResult", Encrypt(toSave));
		}
		else
		{
			var toSave = result.correct.ToString() + ',' + result.attempt.ToString() + ',' + result.time.ToString() + ',' + result.formattedTimeStamp + ',' + result.character;
			PlayerPrefs.SetString("Last10MathsResult", Encrypt(toSave));
		}

		//best 10
		if(PlayerPrefs.HasKey("Best10MathsResult"))
		{
			// The key exists, so the decoded list holds at least one record and the loop below
			// runs at least once.
			var bests = getBest10MathsResult();

			for(int i = 0; i < bests.Count; i++)
			{
				// The new result goes before the first stored entry that compare says it beats. If
				// it beats none, the last-index check appends it. For example, beating entry 3 of
				// 10 puts it at index 3 and pushes the old tenth entry to index 10.
				if(MathsDisplay.MathsResult.compare(result, bests[i]))
				{
					bests.Insert(i, result);
					break;
				}

				//didnt pass any bests one
				if(i == bests.Count - 1)
				{
					bests.Add(result);
					break;
				}
			}

			// Trims from the end, so after an insert into a full list the lowest-ranked entry is
			// dropped.
			while(bests.Count > 10)
			{
				bests.RemoveAt(10);
			}

			// Records are joined with newlines and the last one is written without a trailing
			// newline. A trailing newline would split into an empty line that the parsers could
			// not read as five fields.
			var toSave = string.Empty;
			for(int i = 0; i < bests.Count - 1; i++)
			{
				toSave += bests[i].correct.ToString() + ',' + bests[i].attempt.ToString() + ',' + bests[i].time.ToString() + ',' + bests[i].formattedTimeStamp + ',' + bests[i].character + '\n';
			}

			toSave += bests[bests.Count - 1].correct.ToString() + ',' + bests[bests.Count - 1].attempt.ToString() + 
			          		',' + bests[bests.Count - 1].time.ToString() + ',' + bests[bests.Count - 1].formattedTimeStamp + ',' + bests[bests.Count - 1].character;

			PlayerPrefs.SetString("Best10MathsResult", Encrypt(toSave));
		}
		else
		{
			var toSave = result.correct.ToString() + ',' + result.attempt.ToString() + ',' + result.time.ToString() + ',' + result.formattedTimeStamp + ',' + result.character;
			PlayerPrefs.SetString("Best10MathsResult", Encrypt(toSave));
		}
	}

	/// <summary>
	/// Each stored line must have five comma-separated fields whose first three parse as integers,
	/// including time. Returns an empty list when nothing is stored.
	/// </summary>
	public static List<MathsDisplay.MathsResult> getLast10MathsResult()
	{
		var retVal = new List<MathsDisplay.MathsResult>();
		if(PlayerPrefs.HasKey("Last10MathsResult"))
		{
			var lastResults = Decrypt (PlayerPrefs.GetString ("Last10MathsResult")).Split('\n');
			foreach(var res in lastResults)
			{
				var fields = res.Split(',');
				retVal.Add(new MathsDisplay.MathsResult(int.Parse(fields[0]), int.Parse(fields[1]), int.Parse(fields[2]), fields[3], fields[4]));
			}
		}

		return retVal;
	}

	/// <summary>
	/// Same parsing as getLast10MathsResult, applied to the best list; entries come back in the
	/// order they were saved.
	/// </summary>
	public static List<MathsDisplay.MathsResult> getBest10MathsResult()
	{
		var retVal = new List<MathsDisplay.MathsResult>();
		if(PlayerPrefs.HasKey("Best10MathsResult"))
		{
			var bestResults = Decrypt (PlayerPrefs.GetString ("Best10MathsResult")).Split('\n');
			foreach(var res in bestResults)
			{
				var fields = res.Split(',');
				retVal.Add(new MathsDisplay.MathsResult(int.Parse(fields[0]), int.Parse(fields[1]), int.Parse(fields[2]), fields[3], fields[4]));
			}
		}

		return retVal;
	}

	public static bool isRestorePopupShown {
		get {
			// Defaults to false when nothing is stored.
			if (PlayerPrefs.HasKey ("isRestorePopupShown")) {
				return Boolean.Parse(Decrypt(PlayerPrefs.GetString("isRestorePopupShown")));
			}

			return false;
		} set {
			PlayerPrefs.SetString ("isRestorePopupShown", Encrypt (value.ToString()));
			PlayerPrefs.Save ();
		}
	}

	/// <summary>
	/// Returns a cached price when one is stored. Otherwise it searches the scene settings' iapInfo
	/// for the package id and caches the first match unencrypted before returning it, or returns
	/// empty when nothing matches. The cache write is not followed by Save.
	/// </summary>
	public static string getPriceById (string id) {
		if (PlayerPrefs.HasKey ("IAPPrice_" + id)) {
			return PlayerPrefs.GetString ("IAPPrice_" + id);
		}

		List<IAPInfo> iapInfos = GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo().iapInfo;
		for (int i = 0; i < iapInfos.Count; i++) {
			if (iapInfos [i].packageId == id) {
				PlayerPrefs.SetString ("IAPPrice_" + id, iapInfos [i].priceWithCurreny);
				return iapInfos [i].priceWithCurreny;
			}
		}

		return string.Empty;
	}

	/// <summary>
	/// Overwrites the cached price for the id, so later getPriceById calls return it without
	/// consulting iapInfo. No Save is called.
	/// </summary>
	public static void setPriceById (string id, string price) {
		PlayerPrefs.SetString ("IAPPrice_" + id, price);
	}
}
