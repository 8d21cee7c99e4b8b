/*
 * Component carrying a poolIndex value, -1 until something sets it.
 */
using UnityEngine;

public class PoolIndex:MonoBehaviour {
	[HideInInspector]
	public int poolIndex = -1;

	void Awake()
	{
		
	}
}
