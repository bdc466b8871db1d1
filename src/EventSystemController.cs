/*
 * Declares the data types for server-driven events and the component holding their session state.
 * EventData carries an id, a date range, a repeat rule, a priority, a type and its config. The
 * config holds flags and banner data keyed by a string. Separate types keep a per-event shown
 * count and a user's credentials. The controller exposes login state, token, access id, user data,
 * saved counts and the event list as properties, plus static events for banner loads and login,
 * register and query completion.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;
using Texture = UnityEngine.Texture;
using FileInfo = System.IO.FileInfo;
using StreamWriter = System.IO.StreamWriter;
using StreamReader = System.IO.StreamReader;
using Encoding = System.Text.Encoding;
using MemoryStream = System.IO.MemoryStream;

#region data type

/// <summary>
/// Only this type carries the Serializable attribute; the nested config object is created with each
/// instance, so it is never null after construction.
/// </summary>
[Serializable]
public class EventData{
	public int event_id;
	
	public DateTime start_date;
	public DateTime end_date;
	public DateTime now;
	
	public string repeats;
	public int priority;
	public string type;
	
	//is config
	public EventConfigData eventConfigData = new EventConfigData();
}

public class EventConfigData{
	public string default_lang;
	public int delete;
	public int disable;
	/// <summary>
	/// Banner data keyed by a string; the dictionary starts empty rather than null.
	/// </summary>
	public Dictionary<string,EventBannerData> eventBannerDatas = new Dictionary<string,EventBannerData>();
}

public class EventBannerData{
	public string language;
	public string imgsd;
	public string imghd;
	public string linkurl;
}
	
public class EventSave{
	/// <summary>
	/// Pairs an event id with how many times that event has been shown.
	/// </summary>
	public int event_id;
	public int shownCount;
}

public class EventUserData{
	public string user_name;
	public string user_passwd;
}

#endregion

public class EventSystemController : MonoBehaviour {
	public static event Action<Texture2D, string> OnEventBannerLoadCompleted;
	public static event Action<string> OnEventBannerLoadFailed;
	
	public static event Action OnLoginCompleted;
	public static event Action OnRegisterCompleted;
	public static event Action OnQueryCompleted;
	
	#region static
	/// <summary>
	/// Static reference, so any value it holds is shared by all instances.
	/// </summary>
	private static EventSystemController _Instance;
	#endregion
	
	#region public member
	public EventUserData eventUserData{
		get;
		set;
	}
	
	public List<EventSave> eventSaves{
		get;
		set;
	}
	
	public List<EventData> eventDatas{
		get;
		set;
	}
	
	public bool isLoggedIn{
		get;
		set;
	}
	
	public string auth_token{
		get;
		set;
	}
	
	public int access_id{
		get;
		set;
	}
	#endregion
	
	#region private member
	/// <summary>
	/// A public field is serialized by Unity, so a value set in the inspector replaces this
	/// initializer.
	/// </summary>
	public string apiURLPrefix = "https://gameapi.example/dc/tycoon/api.php";
	#endregion
}
