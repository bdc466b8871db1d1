/*
 * Lets lists of characters sort by how often each was used, reading the counts from PlayerData.
 */
using UnityEngine;

public class CharacterUsage : System.IComparable<CharacterUsage> {
    public string playerCharacter;
		
	public int CompareTo(CharacterUsage characterUsage) {
		int thisValue = PlayerData.GetNumCharacterUsed(playerCharacter);
		int thatValue= PlayerData.GetNumCharacterUsed(characterUsage.playerCharacter);
		
		// Less-used characters sort first, and equal counts return 0.
		if (thisValue > thatValue)
			return 1;
		if (thisValue < thatValue)
			return -1;
		
		return 0;
	}
}
