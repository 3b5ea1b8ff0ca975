/*
 * Caches the BaseCharacter found on this object or its parents.
 */
using UnityEngine;

public class HitboxArea : MonoBehaviour
{
	[HideInInspector]
	public BaseCharacter parent;

	void Awake()
	{
		parent = GetComponentInParent<BaseCharacter>();
	}
}
