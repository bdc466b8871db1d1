using UnityEngine;

public class DestroyAfter : MonoBehaviour {
	public float lifeTime;

	// Use this for initialization
	void Start () {
		// Destroys the object lifeTime seconds after it starts.
		GameObject.Destroy(this.gameObject, this.lifeTime);
	}
}
