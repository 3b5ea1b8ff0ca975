/*
 * Keeps one persistent GameObject per name across scene loads, tracked in the static cache. When
 * an object with a name already in the cache wakes, the newer object destroys the cached one and
 * takes its place. "!EventSystem" is the exception: there the newcomer destroys itself and the
 * first copy survives.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GlobalData : MonoBehaviour
{
    public static Dictionary<string, GameObject> cache = new Dictionary<string, GameObject>();

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        if (cache.ContainsKey(name))
        {
            if (name.Equals("!EventSystem"))
            {
                DestroyImmediate(gameObject);
            }
            else
            {
                DestroyImmediate(cache[name]);
                cache[name] = gameObject;
            }
        }
        else
        {
            cache[name] = gameObject;
        }
    }
}
