/*
 * Pool that fills itself on initialise: after the base sets the capacity, it creates maxItems
 * items from the prefab, then releaseAll parks every item and marks it free.
 */
using UnityEngine;

public class StaticModel_Pool : Pool
{
	public StaticModel_Pool ()
	{
	}

	//---------------------------------------------
	// Create / Destory
	//---------------------------------------------
	public override void initialise( int maxItems, GameObject prefab )
	{
		base.initialise(maxItems, prefab);
		for( int i = 0; i < _itemsMax; i++ )
		{
			StaticModel_PoolItem item = new StaticModel_PoolItem();
			item.initialise( prefab );
			_items.Add( item );
		}
		releaseAll();
	}
}
