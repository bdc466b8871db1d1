using UnityEngine;

/// <summary>
/// This script can be attached to any character to attachments to various sockets such as hands or helmet.
/// </summary>

[AddComponentMenu("NGUI/Examples/Item Attachment Point")]
public class InvAttachmentPoint : MonoBehaviour
{
	public InvBaseItem.Slot slot;

	GameObject mPrefab;
	GameObject mChild;
	
	/// <summary>
	/// Instantiate the prefab and attach it to this object.
	/// </summary>

	public GameObject Attach (GameObject prefab)
	{		
		// Passing the same prefab again returns the existing child without re-instantiating it.
		if (mPrefab != prefab)
		{
			mPrefab = prefab;

			// The old child is destroyed first; passing null only removes it.
			if (mChild != null) Destroy(mChild);

			if (mPrefab != null)
			{
				Transform t = transform;
				mChild = Instantiate(mPrefab, t.position, t.rotation) as GameObject;
				Transform c = mChild.transform;
				// Parent first, then reset the local values, so the child sits exactly on the
				// socket at unit scale.
				c.parent = t;
				c.localPosition = Vector3.zero;
				c.localRotation = Quaternion.identity;
				c.localScale = Vector3.one;
			}
		}
		return mChild;
	}
}
