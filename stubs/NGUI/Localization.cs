// Stand-in for NGUI 2.x's Localization (a MonoBehaviour singleton) and NGUITools (global namespace).
// A language is a text asset of "key = value" lines; blank lines and // comments are skipped, and "\n" in a value
// is a line break.
using System.Collections.Generic;
using UnityEngine;

/// <summary>The words of the chosen language by key. Choosing a language loads the text asset of that name from
/// languages (else from Resources), remembers it in PlayerPrefs "Language" and sends OnLocalize(Localization) to
/// every live object.</summary>
public class Localization : MonoBehaviour
{
	static Localization mInstance;

	public string startingLanguage;
	public TextAsset[] languages;

	readonly Dictionary<string, string> mDictionary = new Dictionary<string, string>();
	string mLanguage;
	bool mMadeByCode;

	/// <summary>The live Localization; one is made (with no languages) when the scene has none.</summary>
	public static Localization instance
	{
		get
		{
			if (mInstance == null)
			{
				mInstance = FindObjectOfType<Localization>();
				if (mInstance == null)
				{
					Localization made = new GameObject("_Localization").AddComponent<Localization>();
					made.mMadeByCode = true;
					mInstance = made;
				}
			}
			return mInstance;
		}
	}

	/// <summary>The name of the loaded language ("" when none).</summary>
	public string currentLanguage
	{
		get { return mLanguage ?? ""; }
		set
		{
			if (mLanguage == value) return;
			if (string.IsNullOrEmpty(value))
			{
				mLanguage = "";
				mDictionary.Clear();
				return;
			}
			TextAsset asset = null;
			if (languages != null)
				foreach (TextAsset a in languages) if (a != null && a.name == value) { asset = a; break; }
			if (asset == null) asset = Resources.Load(value, typeof(TextAsset)) as TextAsset;
			if (asset == null)
			{
				Debug.LogWarning("Localization: language '" + value + "' not found");
				return;
			}
			Load(asset);
			mLanguage = value;
			PlayerPrefs.SetString("Language", value);
			Host.SendToAll("OnLocalize", this);
		}
	}

	void Awake()
	{
		if (mInstance == null) mInstance = this;
		else if (mInstance != this && mInstance.mMadeByCode)
		{
			Destroy(mInstance.gameObject);
			mInstance = this;
		}
	}

	void Start()
	{
		if (!string.IsNullOrEmpty(mLanguage)) return;
		string lang = PlayerPrefs.GetString("Language", startingLanguage);
		if (string.IsNullOrEmpty(lang) && languages != null && languages.Length > 0 && languages[0] != null) lang = languages[0].name;
		currentLanguage = lang;
	}

	void OnDestroy() { if (mInstance == this) mInstance = null; }

	void Load(TextAsset asset)
	{
		mDictionary.Clear();
		foreach (string raw in asset.text.Split('\n'))
		{
			string line = raw.Trim();
			if (line.Length == 0 || line.StartsWith("//")) continue;
			int eq = line.IndexOf('=');
			if (eq <= 0) continue;
			mDictionary[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
		}
	}

	/// <summary>The text of the key in the current language, or the key itself when the language lacks it.</summary>
	public string Get(string key)
	{
		string val;
		return key != null && mDictionary.TryGetValue(key, out val) ? val : key;
	}

	/// <summary>Get on the live instance; the key itself when there is none.</summary>
	public static string Localize(string key) { return instance != null ? instance.Get(key) : key; }
}

/// <summary>NGUI's helpers.</summary>
public static class NGUITools
{
	/// <summary>A copy of prefab under parent, on its layer, at local zero with unit scale.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab) as GameObject;
		if (go != null) Attach(go, parent);
		return go;
	}

	static void Attach(GameObject go, GameObject parent)
	{
		if (parent == null) return;
		Transform t = go.transform;
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		go.layer = parent.layer;
	}

	public static AudioSource PlaySound(AudioClip clip) { return PlaySound(clip, 1f); }

	/// <summary>Plays the clip once on an AudioSource of the listener (or main camera); there is no sound device, so
	/// nothing is heard. Null when there is no clip or nothing to play it on.</summary>
	public static AudioSource PlaySound(AudioClip clip, float volume)
	{
		if (clip == null || volume <= 0.01f) return null;
		AudioListener listener = Object.FindObjectOfType<AudioListener>();
		GameObject go = listener != null ? listener.gameObject : (Camera.main != null ? Camera.main.gameObject : null);
		if (go == null) return null;
		AudioSource source = go.audio;
		if (source == null) source = go.AddComponent<AudioSource>();
		source.PlayOneShot(clip, volume);
		return source;
	}

	/// <summary>An int from min to max, both included.</summary>
	public static int RandomRange(int min, int max) { return min >= max ? min : Random.Range(min, max + 1); }

	public static void SetActive(GameObject go, bool state) { if (go != null) go.SetActive(state); }

	public static bool GetActive(GameObject go) { return go != null && go.activeInHierarchy; }

	/// <summary>Destroys the object at once.</summary>
	public static void DestroyImmediate(Object obj) { if (obj != null) Object.DestroyImmediate(obj); }
}
