/*
 * Empty CachedMonoBehaviour subclass with no members of its own.
 */
using UnityEngine;

public class ViewContainerObject : CachedMonoBehaviour
{
}
