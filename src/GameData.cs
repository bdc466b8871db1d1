using UnityEngine;

/// <summary>
/// Static settings stored in PlayerPrefs. Each getter writes its default the first time it is read,
/// so the key exists from then on. Booleans are stored as "True" or "False" text and read back with
/// bool.Parse, so other text under these keys throws FormatException. Key strings must stay the
/// same or stored values are lost. PlayerPrefs writes reach disk only on PlayerPrefs.Save or a
/// normal quit.
/// </summary>
public class GameData
{
	
	/// <summary>
	/// Gets or sets the current level.
	/// </summary>
	/// <value>
	/// The current level.
	/// </value>
	public static int currentLevel
	{
		get
		{
			// A new player starts at level 1.
			if( !PlayerPrefs.HasKey("currentLevel") )
			{
				PlayerPrefs.SetInt("currentLevel", 1);
			}
			return PlayerPrefs.GetInt("currentLevel"); 
		}
		set
		{
			PlayerPrefs.SetInt("currentLevel", value); 
		}
	}


	/// <summary>
	/// Gets or sets a value indicating whether this instance is premium.
	/// </summary>
	/// <value>
	/// <c>true</c> if this instance is premium; otherwise, <c>false</c>.
	/// </value>
	public static bool isPremium{
		get{if( !PlayerPrefs.HasKey("Premium") )
			{
				// Premium is off until it is set.
				PlayerPrefs.SetString("Premium", "False");
			}
			return bool.Parse(PlayerPrefs.GetString("Premium"));		
		}
		set{PlayerPrefs.SetString("Premium", value.ToString());}
	}


	/// <summary>
	/// Gets or sets a value indicating whether this instance is first time.
	/// </summary>
	/// <value>
	/// <c>true</c> if this instance is first time; otherwise, <c>false</c>.
	/// </value>
	public static bool isFirstTime{
		get{if( !PlayerPrefs.HasKey("isFirstTime") )
			{
				// Reads true until it is set to false.
				PlayerPrefs.SetString("isFirstTime", "True");
			}
			return bool.Parse(PlayerPrefs.GetString("isFirstTime"));		
		}
		set{PlayerPrefs.SetString("isFirstTime", value.ToString());}
	}



	/// <summary>
	/// Gets or sets a value indicating whether this instance has join facebook.
	/// </summary>
	/// <value>
	/// <c>true</c> if this instance has join facebook; otherwise, <c>false</c>.
	/// </value>
	public static bool isFacebook
	{
		get
		{
			if( !PlayerPrefs.HasKey("Facebook") )
			{
				// Facebook, Assist and Sound default to true; the tutorial, page and PPA flags
				// default to false.
				PlayerPrefs.SetString("Facebook", "True");
			}
			return bool.Parse(PlayerPrefs.GetString("Facebook"));
		}
		set
		{
			PlayerPrefs.SetString("Facebook", value.ToString()); 
		}
	}
	
	
	
	/// <summary>
	/// Gets or sets a value indicating whether this instance has assist when double tap.
	/// </summary>
	/// <value>
	/// <c>true</c> if this instance has assist when double tap; otherwise, <c>false</c>.
	/// </value>
	public static bool isAssist
	{
		get
		{
			if( !PlayerPrefs.HasKey("Assist") )
			{
				PlayerPrefs.SetString("Assist", "True");
			}
			return bool.Parse(PlayerPrefs.GetString("Assist"));
		}
		set
		{
			PlayerPrefs.SetString("Assist", value.ToString()); 
		}
	}
	
	
	
	/// <summary>
	/// Gets or sets a value indicating whether this instance has sound on.
	/// </summary>
	/// <value>
	/// <c>true</c> if this instance has sound on; otherwise, <c>false</c>.
	/// </value>
	public static bool isSound
	{
		get
		{
			if( !PlayerPrefs.HasKey("Sound") )
			{
				PlayerPrefs.SetString("Sound", "True");
			}
			return bool.Parse(PlayerPrefs.GetString("Sound"));
		}
		set
		{
			PlayerPrefs.SetString("Sound", value.ToString()); 
		}
	}
	
	
	
	public static bool isReadRushTutor
	{
		get
		{
			// Stays false until the tutorial is marked as read.
			if( !PlayerPrefs.HasKey("RushTutor") )
			{
				PlayerPrefs.SetString("RushTutor", "False");
			}
			return bool.Parse(PlayerPrefs.GetString("RushTutor"));
		}
		set
		{
			PlayerPrefs.SetString("RushTutor", value.ToString()); 
		}
	}


	public static bool isReadSumTutor
	{
		get
		{
			if( !PlayerPrefs.HasKey("SumTutor") )
			{
				PlayerPrefs.SetString("SumTutor", "False");
			}
			return bool.Parse(PlayerPrefs.GetString("SumTutor"));
		}
		set
		{
			PlayerPrefs.SetString("SumTutor", value.ToString()); 
		}
	}




	public static bool isReadMultipleTutor
	{
		get
		{
			if( !PlayerPrefs.HasKey("MultipleTutor") )
			{
				PlayerPrefs.SetString("MultipleTutor", "False");
			}
			return bool.Parse(PlayerPrefs.GetString("MultipleTutor"));
		}
		set
		{
			PlayerPrefs.SetString("MultipleTutor", value.ToString()); 
		}
	}




	/// <summary>
	/// Gets or sets a value indicating whether this instance has been setting page.
	/// </summary>
	/// <value>
	/// <c>true</c> if this instance has been setting page; otherwise, <c>false</c>.
	/// </value>
	public static bool isSettingPage
	{
		get
		{
			// The key is "IsSettingPage", capitalised unlike the property name.
			if ( !PlayerPrefs.HasKey ("IsSettingPage")) 
			{
				PlayerPrefs.SetString ("IsSettingPage", "False");
			}

			return bool.Parse (PlayerPrefs.GetString ("IsSettingPage"));
		}

		set
		{
			PlayerPrefs.SetString ("IsSettingPage", value.ToString());
		}
	}
	
	
	
	public static string myParseObjectID
	{
		get
		{
			if( !PlayerPrefs.HasKey("MyParseObjectID") )
			{
				// An empty string means no object ID has been stored.
				PlayerPrefs.SetString("MyParseObjectID", string.Empty);
			}
			return PlayerPrefs.GetString("MyParseObjectID");
		}
		set
		{
			PlayerPrefs.SetString("MyParseObjectID", value); 
		}
	}
	
	
	public static bool isPPA_Complete1Roundof5Numbers
	{
		get
		{
			if( !PlayerPrefs.HasKey("isPPA_Complete1Roundof5Numbers") )
			{
				PlayerPrefs.SetString("isPPA_Complete1Roundof5Numbers", "False");
			}
			return bool.Parse(PlayerPrefs.GetString("isPPA_Complete1Roundof5Numbers"));
		}
		set
		{
			PlayerPrefs.SetString("isPPA_Complete1Roundof5Numbers", value.ToString()); 
		}
	}


	public static bool isPPA_Complete1Roundof5Moves
	{
		get
		{
			if( !PlayerPrefs.HasKey("isPPA_Complete1Roundof5Moves") )
			{
				PlayerPrefs.SetString("isPPA_Complete1Roundof5Moves", "False");
			}
			return bool.Parse(PlayerPrefs.GetString("isPPA_Complete1Roundof5Moves"));
		}
		set
		{
			PlayerPrefs.SetString("isPPA_Complete1Roundof5Moves", value.ToString()); 
		}
	}


	public static bool isPPA_Complete1Roundof30Seconds
	{
		get
		{
			if( !PlayerPrefs.HasKey("isPPA_Complete1Roundof30Seconds") )
			{
				PlayerPrefs.SetString("isPPA_Complete1Roundof30Seconds", "False");
			}
			return bool.Parse(PlayerPrefs.GetString("isPPA_Complete1Roundof30Seconds"));
		}
		set
		{
			PlayerPrefs.SetString("isPPA_Complete1Roundof30Seconds", value.ToString()); 
		}
	}
	
	
	public static bool isPPA_PlaytoSecondDay
	{
		get
		{
			if( !PlayerPrefs.HasKey("isPPA_PlaytoSecondDay") )
			{
				PlayerPrefs.SetString("isPPA_PlaytoSecondDay", "False");
			}
			return bool.Parse(PlayerPrefs.GetString("isPPA_PlaytoSecondDay"));
		}
		set
		{
			PlayerPrefs.SetString("isPPA_PlaytoSecondDay", value.ToString()); 
		}
	}


	public static bool isPPA_PlaytoThirdDay
	{
		get
		{
			if( !PlayerPrefs.HasKey("isPPA_PlaytoThirdDay") )
			{
				PlayerPrefs.SetString("isPPA_PlaytoThirdDay", "False");
			}
			return bool.Parse(PlayerPrefs.GetString("isPPA_PlaytoThirdDay"));
		}
		set
		{
			PlayerPrefs.SetString("isPPA_PlaytoThirdDay", value.ToString()); 
		}
	}


	public static bool isPPA_PlaytoForthDay
	{
		get
		{
			if( !PlayerPrefs.HasKey("isPPA_PlaytoForthDay") )
			{
				PlayerPrefs.SetString("isPPA_PlaytoForthDay", "False");
			}
			return bool.Parse(PlayerPrefs.GetString("isPPA_PlaytoForthDay"));
		}
		set
		{
			PlayerPrefs.SetString("isPPA_PlaytoForthDay", value.ToString()); 
		}
	}


	public static bool isPPA_Play3TimesADay
	{
		get
		{
			if( !PlayerPrefs.HasKey("isPPA_Play3TimesADay") )
			{
				PlayerPrefs.SetString("isPPA_Play3TimesADay", "False");
			}
			return bool.Parse(PlayerPrefs.GetString("isPPA_Play3TimesADay"));
		}
		set
		{
			PlayerPrefs.SetString("isPPA_Play3TimesADay", value.ToString()); 
		}
	}
	
	
	public static int completedChallengeMatch
	{
		get
		{
			// The counter starts at 0.
			if( !PlayerPrefs.HasKey("completedChallengeMatch") )
			{
				PlayerPrefs.SetInt("completedChallengeMatch", 0);
			}
			return PlayerPrefs.GetInt("completedChallengeMatch"); 
		}
		set
		{
			PlayerPrefs.SetInt("completedChallengeMatch", value); 
		}
	}
	
	
	
}
