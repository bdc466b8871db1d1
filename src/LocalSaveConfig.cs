/*
 * Holds the shared ES2 settings and a path prefix; the static constructor fills both once.
 */
using UnityEngine;

public static class LocalSaveConfig
{
	public static ES2Settings ES2Config = new ES2Settings();
	public static bool IsEncryptionOn = false;
	public static string EncryptionPW = "ENCRYPTION_PASSWORD_PLACEHOLDER";
	
	private static string _FilePathPrefix = string.Empty;
	
	static LocalSaveConfig()
	{
		Init();
	}
	
	/// <summary>
	/// Reads the encryption fields at call time, so later changes to them take effect only after
	/// another Init. In the editor, saves go to files under persistentDataPath; on other platforms
	/// they go to PlayerPrefs, keyed by the bare name.
	/// </summary>
	public static void Init()
	{
		ES2Config.encrypt = IsEncryptionOn;
		ES2Config.encryptionPassword = EncryptionPW;
		
		if(Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
		{
			ES2Config.saveLocation = ES2.SaveLocation.File;
			_FilePathPrefix = Application.persistentDataPath + "/";
		} else
		{
			ES2Config.saveLocation = ES2.SaveLocation.PlayerPrefs;
			_FilePathPrefix = string.Empty;
		}
	}
	
	public static string GetSavePath(string saveName)
	{
		return _FilePathPrefix + saveName;
	}
}
