/*
 * Road buttons that react when the player changes state nearby. On each PlayerController event, an
 * active incident within a set distance is reported to IncidentController. ChanceButton uses a
 * tighter 0.5 radius and hands its randomized box type to the quick maths wizard. It also updates
 * counters and analytics.
 */
using UnityEngine;

public class ChanceButton : IncidentButton
{
	public Renderer[] _renderer;
	/// <summary>
	/// Indexed by chance type minus one, so it needs one material per type from Chance to Rand,
	/// four in all.
	/// </summary>
	public Material[] boxMat;
	
	public QuickMathWizard.ChanceType chanceType;
	
	public override void playerEvent( PlayerController.playerEventType eventType, PlayerController player)
	{
		if(IncidentController.GetInstance() ==  null)
		{
			return;
		}
		
		if(eventType == PlayerController.playerEventType.stateChange && IncidentController.GetInstance().isActive(this.incidentType))
		{
			Vector3 playerPos = player.transform.position;
			if(Vector3.Distance(this.transform.position, playerPos) < 0.5)
			{
				FortuneTellerController.GetInstance().quickMathWizard.receiveChance(chanceType);
				IncidentController.GetInstance().incidentTriggered(incidentType);
				FlurryController.LogEvent("Wizard - Quick Math Wizard", "Chance Box Collected", chanceType.ToString() );
				GameController.GetInstance().chanceBoxCollected ++;
			}
		}
	}
	
	public void randomizeType()
	{
		// Splits the draw 30% Chance, 30% Invis, 30% Util and 10% Rand; for example, 0.75 falls in
		// the Util band.
		float rand = Random.Range(0.0f, 1.0f);
		if(rand < 0.3f)
		{
			chanceType = QuickMathWizard.ChanceType.Chance;
		}
		else if (rand < 0.6f)
		{
			chanceType = QuickMathWizard.ChanceType.Invis;
		}
		else if (rand < 0.9f)
		{
			chanceType = QuickMathWizard.ChanceType.Util;
		}
		else
		{
			chanceType = QuickMathWizard.ChanceType.Rand;
		}
		
		foreach(Renderer r in _renderer)
		{
			r.sharedMaterial = boxMat[(int) chanceType - 1];
		}
	}
}


public class IncidentButton : MonoBehaviour 
{	
	public IncidentController.IncidentType incidentType;
	
	void Start()
	{
		// Subscribed here and removed in OnDestroy; because the handler is virtual, ChanceButton's
		// override is the one that receives the events.
		PlayerController.PlayerEvent += new PlayerController.PlayerEventHandler(playerEvent);
	}
	
	void OnDestroy()
	{
		PlayerController.PlayerEvent -= new PlayerController.PlayerEventHandler(playerEvent);
	}
	
	public virtual void playerEvent( PlayerController.playerEventType eventType, PlayerController player)
	{
		if(IncidentController.GetInstance() ==  null)
		{
			return;
		}
		
		if(eventType == PlayerController.playerEventType.stateChange && IncidentController.GetInstance().isActive(this.incidentType))
		{
			Vector3 playerPos = player.transform.position;
			if(Vector3.Distance(this.transform.position, playerPos) < 0.8)
			{
				IncidentController.GetInstance().incidentTriggered(incidentType);
			}
		}
	}
}
