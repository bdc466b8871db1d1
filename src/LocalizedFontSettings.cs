/*
 * Fills the static language-to-font map from the inspector list in Awake. A repeated language
 * keeps the later entry, and the map is not cleared here, so entries from earlier instances
 * remain.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class UILocalizedFont
{
	public string language;
	public UIFont font;
}


public class LocalizedFontSettings : MonoBehaviour
{
	public List<UILocalizedFont> fonts;
	
	public static Dictionary<string, UIFont> Fonts = new Dictionary<string, UIFont>();

	void Awake()
	{
		foreach (UILocalizedFont lf in this.fonts)
		{
			LocalizedFontSettings.Fonts[lf.language] = lf.font;
		}
	}
}
