using UnityEngine;
using System;

/// <summary>
/// Finds the game's sounds by name in Resources: effects under Sounds/, music under Music/.
/// </summary>
public static class AudioContainer {
	
	/// <summary>
	/// A sound effect named in AudioContainerEnum; any other name gives null.
	/// </summary>
	public static AudioClip getAudioClip(string name) {
		if(!Enum.IsDefined(typeof(AudioContainerEnum.ContainerEnum), name)) {
			Debug.LogWarning("No sound named " + name);
			return null;
		}
		return Resources.Load("Sounds/" + name, typeof(AudioClip)) as AudioClip;
	}
	
	/// <summary>
	/// The music track with this name: "title" or a road theme's BGM.
	/// </summary>
	public static AudioClip getMusic(string name) {
		return Resources.Load("Music/" + name, typeof(AudioClip)) as AudioClip;
	}
}
