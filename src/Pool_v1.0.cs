using System.Collections.Generic;
using UnityEngine;

public interface IPool
{
	void initialise(int maxItems, GameObject prefab);
	void destroy();
	void release(int index);
	void release(IPoolItem item);
	void releaseAll();
}

public abstract class Pool : IPool
{
	//---------------------------------------------
	// Variables
	//---------------------------------------------
	
	protected GameObject		_prefab;				// the prefab each item is instantiated from
	protected List<IPoolItem>	_items;					// contains all the items
	protected int				_itemsMax;				// maximum number of items in the pool		
	private	  int				_itemsFree;				// the number of unused or free items you can use
	
	
	//---------------------------------------------
	// Public Getters / Setters
	//---------------------------------------------
	public GameObject				prefab		{ get { return _prefab; } }          	// returns a reference to the pool item prefab
	public List<IPoolItem>			items		{ get { return _items; } }				// returns a reference to the items in the pool
	public int						itemsMax	{ get { return _itemsMax; } }			// returns the maximum number of items in the pool
	public int						itemsFree	{ get { return _itemsFree; } }			// returns the amount of free (unused) items
	public int						itemsUsed	{ get { return _itemsMax - _itemsFree; } }		
	
	//---------------------------------------------
	// Create / Destroy
	//---------------------------------------------
	public virtual void initialise( int maxItems, GameObject prefab )
	{
		// Items are not created here; subclasses add exactly maxItems items to _items after
		// calling this, and itemsUsed assumes that count.
		_itemsMax = maxItems;
		_itemsFree = maxItems;
		_items = new List<IPoolItem>( _itemsMax );
		_prefab = prefab;
	}
	
	public virtual void destroy()
	{
		foreach( IPoolItem item in _items )
		{
			item.destroy();
		}
		_items = null;
	}	
	
	//---------------------------------------------
	// Pool Functions
	//---------------------------------------------
	public virtual IPoolItem fetch()
	{
		for( int i = 0; i < _items.Count; i++ )
		{
			if( !_items[i].inUse )
			{
				_items[i].inUse = true;
				// The free count is recounted over the whole list rather than decremented, so it
				// stays right even if items were reset outside the pool.
				_itemsFree = _items.FindAll(delegate(IPoolItem poolItem) { return !poolItem.inUse; }).Count;
				return _items[i];
			}
		}
		return null;
	}
	
	/// <summary>
	/// Throws if index is outside 0.._items.Count-1; reset() clears inUse before the recount.
	/// </summary>
	public virtual void release( int index )
	{
		_items[index].reset();
		_itemsFree = _items.FindAll( delegate( IPoolItem i ) { return !i.inUse; } ).Count;
	}
	
	public virtual void release( IPoolItem item )
	{
		if (item != null)
		{
			item.reset();
			_itemsFree = _items.FindAll(delegate(IPoolItem i) { return !i.inUse; }).Count;
		}
		else
		{
			Debug.LogWarning("Item to be released is null");
		}
	}
	
	/// <summary>
	/// Sets the free count straight to _itemsMax, which matches only when the list holds exactly
	/// _itemsMax items.
	/// </summary>
	public virtual void releaseAll()
	{
		foreach( IPoolItem item in _items )
		{
			item.reset();
		}
		_itemsFree = _itemsMax;
	}
}
