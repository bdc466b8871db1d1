/*
 * Shows the current app config version, prefixed with "v", on a label at Awake.
 */
using UnityEngine;

public class VersionNum : MonoBehaviour {

	public UILabel uiLabel_VersionNum ;

	// Use this for initialization
	void Awake () {

        uiLabel_VersionNum.text = "v"+AppConfigController.GetCurrentAppConfig().version;

	}

}
