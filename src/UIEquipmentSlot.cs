using UnityEngine;

/// <summary>
/// Equipment slot listens to changes in the inventory equipment and updates its icon automatically.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Equipment Slot")]
public class UIEquipmentSlot : UIItemSlot
{
	/// <summary>
	/// With no equipment the slot shows empty, and Replace hands the item back, so no swap happens.
	/// </summary>
	public InvEquipment equipment;
	public InvBaseItem.Slot slot;

	/// <summary>
	/// Game item corresponding to the equipped item, if any.
	/// </summary>

	override protected InvGameItem observedItem
	{
		get
		{
			// Looked up afresh on every read.
			return (equipment != null) ? equipment.GetItem(slot) : null;
		}
	}

	/// <summary>
	/// Replace the inventory item with the specified one.
	/// It's up to you to define how item swapping works.
	/// </summary>

	override protected InvGameItem Replace (InvGameItem item)
	{
		return (equipment != null) ? equipment.Replace(slot, item) : item;
	}
}
