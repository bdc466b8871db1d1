using UnityEngine;

public class LockRotation : MonoBehaviour {
	public Vector3 targetRotation;


	// Update is called once per frame
	void Update () {
		// Written every frame, so any rotation from a parent or animation is overwritten back to
		// targetRotation.
		gameObject.transform.eulerAngles = targetRotation;
	}
}
