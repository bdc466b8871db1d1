/*
 * A pooled object: its instance, an in-use flag, reset and destroy.
 */
using UnityEngine;

public interface IPoolItem
{
	GameObject prefabInstance { get; }
	bool inUse { get; set; }
	void reset();
	void destroy();
}
