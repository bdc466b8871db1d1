using UnityEngine;

public class PowerupController : MonoBehaviour
{
	// Public variables - set in the inspector.
	public PowerupsController.PowerupType		powerupType;
	
	public AudioClip						 	audioCollectBonus;
	
	// Private variables.
	PowerupsController							_powerupsController;
	
	/// <summary>
	/// A random yaw gives each placed power-up a different starting orientation.
	/// </summary>
	private void Start() 
	{
		transform.rotation = Quaternion.Euler(0f, Random.Range(0f, 360f), 0f);
		
		// Add an event handler.
		PlayerController.PlayerEvent += playerEvent;
		
		PlayerData.OnSoundVolumeChanged += onSoundVolumeChanged;
		
		// Get a reference to the powerups controller.
		_powerupsController = (PowerupsController)FindObjectOfType(typeof(PowerupsController));
		audio.volume = PlayerData.settingsSoundVolume;
	}

	private void OnDestroy()
	{
		PlayerController.PlayerEvent -= playerEvent;
		PlayerData.OnSoundVolumeChanged -= onSoundVolumeChanged;
	}


	private void onSoundVolumeChanged(float v)
	{
		audio.volume = v;
	}

	
	private void Update()
	{	
		// Spin the object while it is active.
		if (_powerupsController!=null && _powerupsController.isActive(powerupType)) 
		{
			// Spins at about 5 radians per second, frame-rate independent.
			transform.RotateAround(Vector3.up, Time.deltaTime * 5f);
		}
	}
	
	#region Event functions.
	
	// -------------------------------------------------------------
	// PlayerController player event.
	// -------------------------------------------------------------
	// PlayerController calls this method and passes a reference to itself and the type of event that has occurred.
	
	public void playerEvent(PlayerController.playerEventType eventType, PlayerController player) 
	{
		if (_powerupsController == null) return;
		
		if (eventType == PlayerController.playerEventType.stateChange) 
		{
			// If this event object is active...
			if (_powerupsController.isActive(powerupType)) 
			{
				// Get the player's position.			
				Vector3		playerPosition = player.transform.position;
				
				// Calculate the distance between this item and the player.
				float distance = Vector3.Distance(transform.position, playerPosition); 
				
				// If the player is within a specified distance of the item...
				if (distance < 0.5f)
				{
					// Reset this event object and mark it as not in use.
					_powerupsController.powerupCollected(powerupType);
					
					// Play the event sound.
					if (audioCollectBonus!=null)
					if (audio!=null)
					{
						// The clip is swapped to the collect sound before playing, replacing
						// whatever clip was set.
						audio.clip = audioCollectBonus;
						audio.Play();
					}
				}
			}	
		}
	}		
	#endregion
}
