/*
 * Base for pooled objects that each own one instance of a prefab. initialise instantiates the
 * prefab at the origin. Pool.fetch sets inUse to true, and the release methods call reset, which
 * clears the flag and moves the instance to height 1000 instead of deactivating it. destroy
 * removes the instance, and SetRenderers shows or hides every renderer in an object's hierarchy.
 */
using UnityEngine;

public abstract class PoolItem : IPoolItem
{
	//---------------------------------------------
	// Variables
	//---------------------------------------------
	private GameObject	_prefabInstance;	// the instantiated prefab object
	private bool		_inUse;				// is the item in use?
	//---------------------------------------------
	// Public Getters / Setters
	//---------------------------------------------
	public GameObject prefabInstance	{ get { return _prefabInstance; } }
	
	public bool inUse 
	{
		get { return _inUse; }
		set
		{
			_inUse = value;
			// Setting false goes through reset, so the item is parked as well; setting true only
			// sets the flag and leaves placement to the caller.
			if( !_inUse ) reset();
		}
	}
	//---------------------------------------------
	// Create / Destroy
	//---------------------------------------------
	
	public virtual void initialise(GameObject prefab)
	{
		_prefabInstance = (GameObject)GameObject.Instantiate( prefab, Vector3.zero, Quaternion.identity);
		wakeMaterials(_prefabInstance);
	}
	
	public virtual void destroy()
	{
		GameObject.Destroy(_prefabInstance);
	}
	
	//---------------------------------------------
	// Pool Functions
	//---------------------------------------------	
	public virtual void reset()
	{
		_inUse = false;
		_prefabInstance.transform.position = new Vector3(0,1000f,0);
	}
	
	// Turn on and off renderer in an object
	public void SetRenderers (GameObject obj, bool state)
	{
	    // obj.renderer is the renderer on that object alone, so the recursion over child
	    // transforms covers the rest of the hierarchy.
	    if (obj.renderer != null)	
	        obj.renderer.enabled = state;  
	    foreach (Transform child in obj.transform) 
	        SetRenderers(child.gameObject, state);
	}
	
	void wakeMaterials(GameObject obj)
	{
		if (obj.renderer != null)
		{
			foreach(Material m in obj.renderer.sharedMaterials)
			{
				if (m != null && m.mainTexture != null)
				{
					Texture t = m.mainTexture;
					if(t.name==string.Empty)
					{
					}
				}
			}
		}
		
		foreach (Transform child in obj.transform)
		{
			wakeMaterials(child.gameObject);
		}
	}
}
