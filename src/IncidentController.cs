/*
 * Manages the single chance box on the road. Start creates one copy of prefabChance and parks it
 * at (0,1000,0); attachIncidentBtnToCell moves it onto a chosen cell. Buttons report a pickup
 * through incidentTriggered, which parks the box again and raises IncidentEvent for
 * GameController. resetIncident frees the box for another placement, and other code reaches this
 * component through the static instance set in Awake.
 */
using UnityEngine;
using System;

public class IncidentController : MonoBehaviour 
{
	public delegate void IncidentEventHandler(IncidentType incidentType);
	public static IncidentEventHandler IncidentEvent;
	
	private static IncidentController _Instance = null;
	
	public GameObject prefabChance;
	
	private GameObject _instanceChance;
	
	/// <summary>
	/// True from placement until resetIncident. isActive reports this flag, so while it is set no
	/// second box is placed and buttons may respond.
	/// </summary>
	private bool _inUse_Chance;

	public bool initialized = false;
	
	public enum IncidentType { Chance = 0, Fate, Quiz, Death, NONE};
	
	public static IncidentController GetInstance()
	{
		if(_Instance ==  null)
		{
			// Only logs here; callers still receive null and must check for it.
			Debug.LogError("IncidentController of MathsControllers uninitialized");
		}
		
		return _Instance;
	}
	
	// Use this for initialization
	void Awake () 
	{
	    _Instance = this;
	}
	
	void OnDestroy ()
	{
		IncidentEvent-= new IncidentEventHandler(GameController.GetInstance().incidentEvent);
	}
	
	void Start ()
	{
        if(initialized == false)
		{
			// The box is not yet instantiated at this point, so resetIncident leaves the in-use
			// flag at its default false.
			reset();
			IncidentEvent+= new IncidentEventHandler(GameController.GetInstance().incidentEvent);
			initialized = true;
		}
		
		if(prefabChance != null)
		{
			_instanceChance = (GameObject) Instantiate(prefabChance);
			_instanceChance.transform.position = new Vector3(0,1000,0);
			wakeMaterials(_instanceChance);
		}
	}
	
	public void attachIncidentBtnToCell( RoadCell cell)
	{
		// Only I_Tile cells qualify, each with incidentAppearChance odds; at 0.1, about one
		// eligible tile in ten gets the box.
		if(cell.type == RoadCell.cellType.I_Tile && UnityEngine.Random.Range(0.0f, 1.0f) <= GlobalSettings.GetInstance().incidentAppearChance)
		{
			IncidentType iT = IncidentType.Chance;
			if(isActive(iT) == false)
			{
				// Skips cells that already hold a coin, bomb or powerup; the box goes two units
				// above the cell mesh.
				if(cell.coinObject == null && cell.bombObject == null && cell.powerupType == PowerupsController.PowerupType.NONE)
				{
					Quaternion meshRotation = RoadCell.GetMeshOrientation(cell.direction,cell.type,cell.roadThemeSubSet);
					
					placeIncidentBtn(iT, cell.mesh.transform.position + Vector3.up * 2, meshRotation);
				
					cell.incidentType = iT;
				}
			}
		}
	}
	
	public void incidentTriggered( IncidentType iT)
	{
		switch(iT)
		{
		case IncidentType.Chance:
			if(_instanceChance != null)
			{
				// The box is parked but stays marked in use until resetIncident.
				_instanceChance.transform.position = new Vector3(0,1000,0);
			}
			break;
		}
		
		if(IncidentEvent != null)
		{
			IncidentEvent(iT);
		}
	}
	
	public bool isActive( IncidentType iT)
	{
		switch(iT)
		{
		case IncidentType.Chance:
			return _inUse_Chance;
		}
		
		// Incident types without their own case always read as active.
		return true;
	}
	
	public void reset()
	{
		resetIncident(IncidentType.Chance);
	}
	
	public void resetIncident( IncidentType iT)
	{
		switch(iT)
		{
		case IncidentType.Chance:
			if(_instanceChance != null)
			{
				_inUse_Chance = false;
				_instanceChance.transform.position = new Vector3(0,1000,0);
			}
			break;
		}
		
	}
	
	public void placeIncidentBtn( IncidentType iT, Vector3 pos, Quaternion rot)
	{
		switch(iT)
		{
		case IncidentType.Chance:
			if(_instanceChance != null)
			{
				_inUse_Chance = true;
				_instanceChance.GetComponent<ChanceButton>().randomizeType();
				_instanceChance.transform.position = pos;
				_instanceChance.transform.rotation = rot;
				GameController.GetInstance().chanceBoxPlaced ++;
				FlurryController.LogEvent("Wizard - Quick Math Wizard", "Chance Box Placed", _instanceChance.GetComponent<ChanceButton>().chanceType.ToString());
			}
			break;
		}
	}
	
	void wakeMaterials( GameObject obj)
	{
		if(obj.renderer != null)
		{
			foreach( Material mat in obj.renderer.sharedMaterials)
			{
				if( mat != null && mat.mainTexture != null)
				{
					Texture t = mat.mainTexture;
					if( t.name == String.Empty)
					{
				
					}
				}
			}
		}
		
		foreach( Transform o in obj.transform)
		{
			wakeMaterials( o.gameObject );
		}
	}
}
