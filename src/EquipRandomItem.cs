using UnityEngine;

/// <summary>
/// This script instantiates the specified item and equips it instantly.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	/// <summary>
	/// Clicks do nothing until equipment is assigned.
	/// </summary>
	public InvEquipment equipment;

	void OnClick ()
	{
		if (equipment == null) return;

		// Get the list of available items
		var list = InvDatabase.list[0].items;

		// Make sure we have items to choose from
		if (list.Count == 0) return;

		// Quality runs from 0 to 11, since the int Random.Range excludes 12.
		int maxQuality = 12;

		// Pick a random item from the list
		int id = Random.Range(0, list.Count);
		// Only the first database is read, and the list index is used as the item ID.
		var baseItem = list[id];

		// Create an item with the chosen index (which should be the ID as well)
		var item = new InvGameItem(id, baseItem);

		// For simplicity sake let's pick a random quality
		item.quality = (InvGameItem.Quality)Random.Range(0, maxQuality);

		// Set an item level between the item's minimum and maximum item level
		item.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);

		// Equip the newly created item
		equipment.Equip(item);
	}
}
