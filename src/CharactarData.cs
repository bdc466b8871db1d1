/*
 * Holds three equipment level integers for a character.
 */
using UnityEngine;

public class CharactarData
{
	public int helmetLv;
	public int shieldLv;
	public int bootsLv;
}
