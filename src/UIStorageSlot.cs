using UnityEngine;

/// <summary>
/// Storage slot allows you to display a specific inventory slot, but swap it with items
/// that have already been added to the inventory.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Storage Slot")]
public class UIStorageSlot : UIItemSlot
{
	public UIItemStorage storage;
	/// <summary>
	/// Index into storage; defaults to the first slot.
	/// </summary>
	public int slot = 0;

	/// <summary>
	/// Game item corresponding to the specified slot.
	/// </summary>

	override protected InvGameItem observedItem { get { return (storage != null) ? storage.GetItem(slot) : null; } }

	/// <summary>
	/// Replace the inventory item with the specified one.
	/// It's up to you to define how item swapping works.
	/// </summary>

	override protected InvGameItem Replace (InvGameItem item)
	{
		// With no storage the offered item is returned unchanged, so the swap is refused.
		return (storage != null) ? storage.Replace(slot, item) : item;
	}
}
