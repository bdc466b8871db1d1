/*
 * Keeps one scene object per collectible powerup type and tracks whether each is placed on the
 * road. Awake registers the component as the static instance, and Start instantiates each assigned
 * prefab once. placePowerup moves a type's single object to a position and marks it in use, while
 * resetPowerup parks it at height 1000 and clears the flag. PowerupController components query
 * isActive and call powerupCollected, which resets the object before raising the static
 * PowerupEvent. Every GameController.OnPrepareRun resets all types.
 */
using System;
using UnityEngine;

public class PowerupsController : MonoBehaviour
{
	/// <summary>
	/// attachPowerupToCell casts a random int to this enum, so the explicit values matter:
	/// Range(0,4) yields 0 to 3, which are Boost, Invisible, Magnet and MegaCoin. NONE,
	/// ShortInvisible and ExtraSeconds have no prefab, instance or flag here.
	/// </summary>
	public enum PowerupType {
		Boost = 0,
		Invisible = 1,
		Magnet = 2,
		MegaCoin = 3,
		CoinValue = 4,	// 2x coin
		NONE= 5,
		ShortInvisible = 6,
		ExtraSeconds = 7,
		Helmet =8,
		Shield =9,
		Boots=10
	};

	public delegate void PowerupEventHandler(PowerupType powerupType);
	/// <summary>
	/// A public static delegate field rather than an event; it is null until something subscribes,
	/// which is why it is checked before each call.
	/// </summary>
	public static PowerupEventHandler PowerupEvent;


	private static PowerupsController _instance;
	// Public variables - set in the inspector.
	public GameObject			prefabBoost;		
	public GameObject			prefabCoinValue;	
	public GameObject			prefabInvisibilty;	
	public GameObject			prefabMagnet;		
	public GameObject			prefabMegaCoin;	

	public GameObject			prefabHelmet;		
	public GameObject			prefabShield;	
	public GameObject			prefabBoots;


	// Private variables.
	private GameObject			_instanceBoost;		
	private GameObject			_instanceCoinValue;	
	private GameObject			_instanceInvisibilty;
	private GameObject			_instanceMagnet;	
	private GameObject			_instanceMegaCoin;	

	private GameObject			_instanceHelmet;
	private GameObject			_instanceShield;
	private GameObject			_instanceBoots;
	
	private bool 				_inUse_Boost;
	private bool 				_inUse_CoinValue;
	private bool 				_inUse_Invisibility;
	private bool 				_inUse_Magnet;
	private bool 				_inUse_MegaCoin;
	
	private bool 				_inUse_Helmet;
	private bool 				_inUse_Shield;
	private bool 				_inUse_Boots;
	
	public bool initialized = false;
	
	/// <summary>
	/// Returns null, after logging an error, until some PowerupsController has run Awake.
	/// </summary>
	public static PowerupsController GetInstance()
	{
		if(_instance==null)
		{
			Debug.LogError("PowerupsController uninitialized");			
		}
		return _instance;
	}
	
	void Awake()
	{
		_instance=this;
		addListeners();
	}
	
	void OnDestroy()
	{
		// OnPrepareRun is static and holds a reference to this handler, so it must be removed or a
		// destroyed component would still be called.
		removeListeners();
	}
	
	void addListeners()
	{
		GameController.OnPrepareRun += onPrepareRun;
	}
	
	void removeListeners()
	{
		GameController.OnPrepareRun -= onPrepareRun;	
	}
	
	void onPrepareRun()
	{
		reset();
	}
	
	private void Start() 
	{		
		if(initialized==false)
		{
			reset();
			initialized=true;
		}
		
		
		// A prefab left unassigned leaves its instance null; placePowerup and resetPowerup then
		// skip that type, so its flag stays false.
		if(prefabBoost)
		{
			_instanceBoost = (GameObject)GameObject.Instantiate(prefabBoost);
			wakeMaterials(_instanceBoost);
		}
		
		if(prefabCoinValue)
		{
			_instanceCoinValue = (GameObject)GameObject.Instantiate(prefabCoinValue);
			wakeMaterials(_instanceCoinValue);
		}
		
		if(prefabInvisibilty)
		{
			_instanceInvisibilty = (GameObject)GameObject.Instantiate(prefabInvisibilty);
			wakeMaterials(_instanceInvisibilty);
		}
		
		if(prefabMagnet)
		{
			_instanceMagnet = (GameObject)GameObject.Instantiate(prefabMagnet);
			wakeMaterials(_instanceMagnet);
		}	
		
		if(prefabMegaCoin)
		{
			_instanceMegaCoin = (GameObject)GameObject.Instantiate(prefabMegaCoin);
			wakeMaterials(_instanceMegaCoin);
		}	
		
		if(prefabHelmet)
		{
			_instanceHelmet = (GameObject)GameObject.Instantiate(prefabHelmet);
			wakeMaterials(_instanceHelmet);
		}
		
		if(prefabShield)
		{
			_instanceShield = (GameObject)GameObject.Instantiate(prefabShield);
			wakeMaterials(_instanceShield);
		}
		
		if(prefabBoots)
		{
			_instanceBoots = (GameObject)GameObject.Instantiate(prefabBoots);
			wakeMaterials(_instanceBoots);
		}
	}
	
	private void Update() 
	{
	}	
	
	public void attachPowerupToCell(RoadCell cell)
	{
		// Each type has a single object, so isActive must be false before a powerup is placed. The
		// conditions short-circuit, so the chance roll happens only after the active, cell type
		// and unlock checks pass. Example: with powerupAppearChance 0.25, all four types unlocked
		// and unplaced, and an I_Tile cell with no incident, coin or bomb, a powerup appears with
		// probability 0.25.
		PowerupType pT = (PowerupType)UnityEngine.Random.Range(0,4);
		if(isActive(pT) == false	
			&& cell.type == RoadCell.cellType.I_Tile
			&& isUnlocked(pT)
			&& UnityEngine.Random.Range(0f,1f)<=GlobalSettings.GetInstance().powerupAppearChance
			&& pT != PowerupType.CoinValue
			&& cell.incidentType == IncidentController.IncidentType.NONE
			&& cell.coinObject==null
			&& cell.bombObject==null)
		{
			// The object sits 2 units above the cell mesh, and the cell records which type it
			// carries.
			placePowerup(pT, cell.mesh.transform.position + Vector3.up * 2f);	
			cell.powerupType = pT;
		}
	}
	
	public void powerupCollected(PowerupType pT)
	{
		FlurryController.LogEvent("Powerup - Power Up Collected","Type", pT.ToString());
		// Reset runs before PowerupEvent, so handlers already see isActive false for this type and
		// it can be placed again.
		resetPowerup(pT);
		if(PowerupEvent!=null) PowerupEvent(pT);
	}
	
	public bool isActive(PowerupType pT)
	{
		if(pT==PowerupType.Boost) 		{ return _inUse_Boost; }
		if(pT==PowerupType.CoinValue) 	{ return _inUse_CoinValue; }
		if(pT==PowerupType.Invisible) 	{ return _inUse_Invisibility; }
		if(pT==PowerupType.Magnet) 		{ return _inUse_Magnet; }
		if(pT==PowerupType.MegaCoin) 	{ return _inUse_MegaCoin; }
		
		if(pT==PowerupType.Helmet) 	{ return _inUse_Helmet; }
		if(pT==PowerupType.Shield) 	{ return _inUse_Shield; }
		if(pT==PowerupType.Boots) 	{ return _inUse_Boots; }
		// Types without a flag (NONE, ShortInvisible, ExtraSeconds) count as active.
		return true;
		
	}
	
	/// <summary>
	/// Called from Start and on every OnPrepareRun, so a new run begins with no powerups on the
	/// road.
	/// </summary>
	public void reset()
	{
		resetPowerup(PowerupType.Boost);
		resetPowerup(PowerupType.CoinValue);
		resetPowerup(PowerupType.Invisible);
		resetPowerup(PowerupType.Magnet);
		resetPowerup(PowerupType.MegaCoin);
		
		resetPowerup(PowerupType.Helmet);
		resetPowerup(PowerupType.Shield);
		resetPowerup(PowerupType.Boots);
	}
	
	public void resetPowerup(PowerupType pT)
	{
		// Objects are parked at height 1000 rather than deactivated or destroyed, so they stay
		// alive for the next placement; with no instance the flag is left untouched.
		switch(pT)
		{
		case PowerupType.Boost:
			if(_instanceBoost!=null)
			{
				_inUse_Boost = false;
				_instanceBoost.transform.position = new Vector3(0,1000f,0);
			}
			break;
		case PowerupType.CoinValue:
			if(_instanceCoinValue!=null)
			{
				_inUse_CoinValue = false;
				_instanceCoinValue.transform.position = new Vector3(0,1000f,0);
			}
			break;
		case PowerupType.Invisible:
			if(_instanceInvisibilty!=null)
			{
				_inUse_Invisibility = false;
				_instanceInvisibilty.transform.position = new Vector3(0,1000f,0);
			}
			break;
		case PowerupType.Magnet:
			if(_instanceMagnet!=null)
			{
				_inUse_Magnet = false;
				_instanceMagnet.transform.position = new Vector3(0,1000f,0);
			}
			break;
		case PowerupType.MegaCoin:
			if(_instanceMegaCoin!=null)
			{
				_inUse_MegaCoin = false;
				_instanceMegaCoin.transform.position = new Vector3(0,1000f,0);
			}
			
			break;
		case PowerupType.Helmet:
			if(_instanceHelmet!=null)
			{
				_inUse_Helmet = false;
				_instanceHelmet.transform.position = new Vector3(0,1000f,0);
			}
			break;
		case PowerupType.Shield:
			if(_instanceShield!=null)
			{
				_inUse_Shield = false;
				_instanceShield.transform.position = new Vector3(0,1000f,0);
			}
			break;
		case PowerupType.Boots:
			if(_instanceBoots!=null)
			{
				_inUse_Boots = false;
				_instanceBoots.transform.position = new Vector3(0,1000f,0);
			}
			break;
		}
	}
	
	public void placePowerup(PowerupType pT, Vector3 pos)
	{
		// The placement is logged before the switch, so it is logged even for a type with no
		// instance or no case.
		FlurryController.LogEvent("Powerup - Power Up Placed","Type", pT.ToString());

		switch(pT)
		{
		// Placing a type that is already in use moves its one object to the new position.
		case PowerupType.Boost:
			if(_instanceBoost!=null)
			{
				_inUse_Boost = true;
				_instanceBoost.transform.position = pos;
			}
			break;
		case PowerupType.CoinValue:
			if(_instanceCoinValue!=null)
			{
				_inUse_CoinValue = true;
				_instanceCoinValue.transform.position = pos;
			}
			break;
		case PowerupType.Invisible:
			if(_instanceInvisibilty!=null)
			{
				_inUse_Invisibility = true;
				_instanceInvisibilty.transform.position = pos;
			}
			break;
		case PowerupType.Magnet:
			if(_instanceMagnet!=null)
			{
				_inUse_Magnet = true;
				_instanceMagnet.transform.position = pos;
			}
			break;
		case PowerupType.MegaCoin:
			if(_instanceMegaCoin!=null)
			{
				_inUse_MegaCoin = true;
				_instanceMegaCoin.transform.position = pos;
			}			
			break;
		case PowerupType.Helmet:
			if(_instanceHelmet!=null)
			{
				_inUse_Helmet = true;
				_instanceHelmet.transform.position = pos;
			}						
			break;
		case PowerupType.Shield:
			if(_instanceShield!=null)
			{
				_inUse_Shield = true;
				_instanceShield.transform.position = pos;
			}						
			break;
		case PowerupType.Boots:
			if(_instanceBoots!=null)
			{
				_inUse_Boots = true;
				_instanceBoots.transform.position = pos;
			}						
			break;
		}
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
	
	/// <summary>
	/// Unlocked means the matching PlayerData counter is above zero; types without a counter here
	/// are never unlocked.
	/// </summary>
	bool isUnlocked(PowerupType pT)
	{
		if(pT == PowerupType.Boost && PlayerData.powerupBoost > 0)
		{
			return true;
		}
		
		if(pT == PowerupType.CoinValue && PlayerData.powerupCoinValues > 0)
		{
			return true;
		}
		
		if(pT == PowerupType.Invisible && PlayerData.powerupInvisibility > 0)
		{
			return true;
		}
		
		if(pT == PowerupType.Magnet && PlayerData.powerupMagnet > 0)
		{
			return true;
		}
		
		if(pT == PowerupType.MegaCoin && PlayerData.powerupMegaCoin > 0)
		{
			return true;
		}
		
		if(pT == PowerupType.Helmet && PlayerData.utilsHelmet > 0)
		{
			return true;
		}
		
		if(pT == PowerupType.Shield && PlayerData.utilsShield > 0)
		{
			return true;
		}
		
		if(pT == PowerupType.Boots && PlayerData.utilsBoots > 0)
		{
			return true;
		}
		return false;		
	}

}
