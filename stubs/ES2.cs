// Stand-in for Easy Save 2 (ES2, ES2Settings): saves a value under an identifier, in a file (relative paths under
// Application.persistentDataPath) or in PlayerPrefs as the settings say, AES-encrypted when they ask for it.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// Stores each value as invariant-culture text under an identifier, either in PlayerPrefs or in a
/// file under persistentDataPath, optionally AES-encrypted with a SHA-256 key; Load converts the
/// text back with Convert.ChangeType, so only string-convertible types round-trip.
/// </summary>
public class ES2Settings
{
	public bool encrypt;
	public string encryptionPassword = "";
	public ES2.SaveLocation saveLocation = ES2.SaveLocation.File;
}

public static class ES2
{
	public enum SaveLocation { File, PlayerPrefs }

	public static void Save<T>(T data, string identifier, ES2Settings settings)
	{
		string text = Convert.ToString(data, CultureInfo.InvariantCulture);
		if (settings.encrypt) text = Encrypt(text, settings.encryptionPassword);
		if (settings.saveLocation == SaveLocation.PlayerPrefs)
		{
			PlayerPrefs.SetString(identifier, text);
			return;
		}
		string path = FilePath(identifier);
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllText(path, text);
	}

	public static bool Exists(string identifier, ES2Settings settings)
	{
		return settings.saveLocation == SaveLocation.PlayerPrefs ? PlayerPrefs.HasKey(identifier) : File.Exists(FilePath(identifier));
	}

	/// <summary>The saved value; throws when nothing is saved under the identifier.</summary>
	public static T Load<T>(string identifier, ES2Settings settings)
	{
		if (!Exists(identifier, settings)) throw new FileNotFoundException("ES2: nothing is saved as " + identifier);
		string text = settings.saveLocation == SaveLocation.PlayerPrefs ? PlayerPrefs.GetString(identifier) : File.ReadAllText(FilePath(identifier));
		if (settings.encrypt) text = Decrypt(text, settings.encryptionPassword);
		return (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture);
	}

	static string FilePath(string identifier) { return Path.Combine(Application.persistentDataPath, identifier); }

	static Aes Cipher(string password)
	{
		Aes aes = Aes.Create();
		aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(password ?? ""));
		return aes;
	}

	static string Encrypt(string text, string password)
	{
		using (Aes aes = Cipher(password))
			return Convert.ToBase64String(aes.IV.Concat(aes.EncryptCbc(Encoding.UTF8.GetBytes(text), aes.IV)).ToArray());
	}

	static string Decrypt(string text, string password)
	{
		byte[] all = Convert.FromBase64String(text);
		using (Aes aes = Cipher(password))
			return Encoding.UTF8.GetString(aes.DecryptCbc(all.Skip(16).ToArray(), all.Take(16).ToArray()));
	}
}
