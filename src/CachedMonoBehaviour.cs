/*
 * Exposes the component's Transform through transform_, fetched with GetComponent on first access
 * and reused afterwards.
 */
using UnityEngine;

public class CachedMonoBehaviour : MonoBehaviour
{
    Transform _cachedTransform;
    public Transform transform_
    {
        get
        {
            if(_cachedTransform == null)
            {
                _cachedTransform = GetComponent<Transform>();
            }
            return _cachedTransform;
        }
    }
}
