// Transform.FindDeepChild: the first descendant with the name, breadth first, or null.
using System.Collections.Generic;
using UnityEngine;

public static class TransformDeepChildExtension
{
    public static Transform FindDeepChild(this Transform parent, string name)
    {
        Queue<Transform> queue = new Queue<Transform>();
        queue.Enqueue(parent);
        while (queue.Count > 0)
        {
            Transform c = queue.Dequeue();
            // The starting transform is never returned, even when its own name matches. Queue
            // order means a shallower match beats a deeper one.
            if (c != parent && c.name == name)
                return c;
            for (int i = 0; i < c.childCount; i++)
                queue.Enqueue(c.GetChild(i));
        }
        return null;
    }
}
