// Stand-in for NGUI 2.x's inventory example (global namespace): item definitions, databases, equipment, storage
// and the item slots that src/EquipItems, EquipRandomItem, InvAttachmentPoint, UIStorageSlot and UIEquipmentSlot use.
using System.Collections.Generic;
using UnityEngine;

/// <summary>An item definition in a database.</summary>
[System.Serializable]
public class InvBaseItem
{
	public enum Slot { None, Weapon, Shield }

	public int id;
	public string name = "";
	public Slot slot = Slot.None;
	public int minItemLevel = 1;
	public int maxItemLevel = 50;
	public string iconName = "";
	/// <summary>The model worn on the slot's attachment point.</summary>
	public GameObject attachment;
}

/// <summary>An item made from a definition, with its own quality and level.</summary>
[System.Serializable]
public class InvGameItem
{
	public enum Quality { Broken, Cursed, Damaged, Worn, Sturdy, Polished, Improved, Crafted, Superior, Enchanted, Epic, Legendary }

	public int id;
	public Quality quality = Quality.Sturdy;
	public int itemLevel = 1;
	public InvBaseItem baseItem;

	public InvGameItem(int id, InvBaseItem bi) { this.id = id; baseItem = bi; }

	public string name { get { return baseItem == null ? null : quality + " " + baseItem.name; } }
}

/// <summary>A list of item definitions; every enabled database is in list.</summary>
public class InvDatabase : MonoBehaviour
{
	static readonly List<InvDatabase> mList = new List<InvDatabase>();

	public List<InvBaseItem> items = new List<InvBaseItem>();

	public static InvDatabase[] list { get { mList.RemoveAll(d => d == null); return mList.ToArray(); } }

	void OnEnable() { if (!mList.Contains(this)) mList.Add(this); }
	void OnDisable() { mList.Remove(this); }

	/// <summary>The definition with that id in any database, or null.</summary>
	public static InvBaseItem FindByID(int id)
	{
		foreach (InvDatabase db in list)
			foreach (InvBaseItem item in db.items) if (item != null && item.id == id) return item;
		return null;
	}
}

/// <summary>What a character wears: one item per slot.</summary>
public class InvEquipment : MonoBehaviour
{
	readonly Dictionary<InvBaseItem.Slot, InvGameItem> mItems = new Dictionary<InvBaseItem.Slot, InvGameItem>();

	/// <summary>Puts the item in its slot; returns what was there (or the item itself when it fits no slot).</summary>
	public InvGameItem Equip(InvGameItem item)
	{
		if (item == null || item.baseItem == null || item.baseItem.slot == InvBaseItem.Slot.None) return item;
		return Replace(item.baseItem.slot, item);
	}

	/// <summary>Puts the item (or nothing) in the slot, and its model on the slot's attachment points below this object,
	/// and returns what was there; an item of another slot is refused and returned.</summary>
	public InvGameItem Replace(InvBaseItem.Slot slot, InvGameItem item)
	{
		if (item != null && (item.baseItem == null || item.baseItem.slot != slot)) return item;
		InvGameItem prev = GetItem(slot);
		if (item == null) mItems.Remove(slot); else mItems[slot] = item;
		foreach (Transform t in GetComponentsInChildren<Transform>())
		{
			// The point is the example's own script (InvAttachmentPoint), so it is found by name.
			Component point = t.GetComponent("InvAttachmentPoint");
			if (point != null && (InvBaseItem.Slot)point.GetType().GetField("slot").GetValue(point) == slot)
				point.SendMessage("Attach", item != null ? item.baseItem.attachment : null);
		}
		return prev;
	}

	public InvGameItem GetItem(InvBaseItem.Slot slot) { InvGameItem i; return mItems.TryGetValue(slot, out i) ? i : null; }
}

/// <summary>A bag of maxItemCount numbered places.</summary>
public class UIItemStorage : MonoBehaviour
{
	public int maxItemCount = 8;
	readonly List<InvGameItem> mItems = new List<InvGameItem>();

	public InvGameItem GetItem(int slot) { return slot >= 0 && slot < mItems.Count ? mItems[slot] : null; }

	/// <summary>Puts the item in the place and returns what was there; outside the bag the item is handed back.</summary>
	public InvGameItem Replace(int slot, InvGameItem item)
	{
		if (slot < 0 || slot >= maxItemCount) return item;
		InvGameItem prev = GetItem(slot);
		while (mItems.Count <= slot) mItems.Add(null);
		mItems[slot] = item;
		return prev;
	}
}

/// <summary>A slot that shows an item (icon and name) and swaps it with the item in hand on a click.</summary>
public abstract class UIItemSlot : MonoBehaviour
{
	/// <summary>The item the finger carries between slots.</summary>
	static InvGameItem mHeld;

	public UISprite icon;
	public UILabel label;

	protected abstract InvGameItem observedItem { get; }
	/// <summary>Puts the item in the slot and returns what was there (or the item, refused).</summary>
	protected abstract InvGameItem Replace(InvGameItem item);

	void OnClick() { mHeld = Replace(mHeld); }

	void Update()
	{
		InvGameItem item = observedItem;
		if (label != null) label.text = item == null ? "" : item.name;
		if (icon != null)
		{
			icon.spriteName = item == null || item.baseItem == null ? "" : item.baseItem.iconName;
			icon.enabled = item != null;
		}
	}
}
