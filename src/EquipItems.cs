using UnityEngine;

/// <summary>
/// Example script showing how items can be instantiated and equipped.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems: MonoBehaviour
{
	public int[] itemIDs;

	void Start ()
	{
		// A null or empty list equips nothing, but the script still removes itself.
		if (itemIDs != null && itemIDs.Length > 0)
		{
			// The Inventory Equipment requires an Inventory on the same object
			InvEquipment eq = GetComponent<InvEquipment>();
			if (eq == null) eq = gameObject.AddComponent<InvEquipment>();

			// The int Random.Range excludes its maximum, so quality runs from 0 to 11.
			int maxQuality = 12;

			for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
			{
				int id = itemIDs[i];

				// Create an item with the specific database ID
				InvBaseItem baseItem = InvDatabase.FindByID(id);

				// Unknown IDs are skipped with a warning; the remaining IDs are still equipped.
				if (baseItem != null)
				{
					InvGameItem item = new InvGameItem(id, baseItem);

					// For simplicity sake let's pick a random quality
					item.quality = (InvGameItem.Quality)Random.Range(0, maxQuality);

					// Set an item level between the item's minimum and maximum item level
					item.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);

					// Add this item as a piece of equipment
					eq.Equip(item);
				}
				else Debug.LogWarning("Can't resolve the item ID of " + id);
			}
		}

		// This script is only used once then removed
		Destroy(this);
	}
}
