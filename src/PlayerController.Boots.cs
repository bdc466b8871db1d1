/*
 * Turning boots on destroys any old instance and, if bootsUpgrades holds one at
 * PlayerData.utilsBoots, parents a fresh copy under parent_boots; turning off only hides it.
 */
using UnityEngine;

public partial class PlayerController
{
	public void enableBoots(bool state)
	{
		if(state)
		{
			if(_boots)
			{
				DestroyObject(_boots);
			}
			if(bootsUpgrades.Count != 0)
				if(bootsUpgrades[PlayerData.utilsBoots])
				{
					Transform u = Instantiate(bootsUpgrades[PlayerData.utilsBoots]) as Transform;
					
					u.parent = parent_boots;
					u.localPosition = Vector3.zero;
					u.localEulerAngles = Vector3.zero;
					
					_boots = u.gameObject;
				}
		}
		
		if(_boots)
		{
			_boots.SetActiveRecursively(state);
		}
	}
}
