using UnityEngine;

public class SingletonMono<T> : MonoBehaviour
    where T : MonoBehaviour
{
    static T singleton;

    public static bool IsInstanceValid()
    {
        return singleton != null;
    }

    /// <summary>
    /// Unity calls Reset in the editor when the component is added, which names the object after T.
    /// </summary>
    void Reset()
    {
        gameObject.name = typeof(T).Name;
    }

    public static T I
    {
        get
        {
            if (singleton == null)
            {
                singleton = (T)FindObjectOfType(typeof(T));
                if (singleton == null)
                {
                    GameObject obj = new GameObject();
                    obj.name = "[@" + typeof(T).Name + "]";
                    singleton = obj.AddComponent<T>();
                }
            }
            return singleton;
        }
    }
}

public class ManualSingletonMono<T> : MonoBehaviour
    where T : MonoBehaviour
{
    void Reset()
    {
        gameObject.name = typeof(T).Name;
    }

    public static T I { get; private set; }

    protected virtual void Awake()
    {
        // Later copies keep running but are not registered.
        if (I == null)
            I = this as T;
    }
    protected void OnDestroy()
    {
        // This check stops a duplicate's destruction from clearing the registered instance.
        if (I == this)
            I = null;
    }
}
