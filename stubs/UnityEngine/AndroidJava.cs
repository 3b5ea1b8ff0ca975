// Stand-in for UnityEngine's AndroidJavaClass/AndroidJavaObject/AndroidJavaRunnable: the few Java calls the game makes are answered here (the engine is not available here).
using System;
using System.Linq;

namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaObject
    {
        // The callback that org.roid.sharp.ILBridge.setVideoCompleteCallback stored.
        static string s_VideoObject;
        static string s_VideoMethod;

        protected readonly string m_ClassName;
        readonly object m_Value;

        static AndroidJavaObject()
        {
            Engine.OnReset += () => { s_VideoObject = null; s_VideoMethod = null; };
        }

        public AndroidJavaObject(string className, params object[] args)
        {
            m_ClassName = className;
            m_Value = args != null && args.Length > 0 ? args[0] : null;
        }

        public void Call(string methodName, params object[] args)
        {
            Dispatch(methodName, args, false);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return As<T>(Dispatch(methodName, args, false));
        }

        public T GetStatic<T>(string fieldName)
        {
            if (m_ClassName == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity")
            {
                return As<T>(new AndroidJavaObject("android.app.Activity"));
            }
            if (fieldName == "LENGTH_SHORT")
            {
                return As<T>(0);
            }
            Engine.Print("[android] " + m_ClassName + "." + fieldName);
            return default(T);
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Dispatch(methodName, args, true);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return As<T>(Dispatch(methodName, args, true));
        }

        static T As<T>(object value)
        {
            return value is T ? (T)value : default(T);
        }

        object Dispatch(string method, object[] args, bool isStatic)
        {
            args = args ?? new object[0];
            switch (m_ClassName + (isStatic ? "." : "#") + method)
            {
                case "android.app.Activity#runOnUiThread":
                    ((AndroidJavaRunnable)args[0])();
                    return null;
                case "android.app.Activity#getApplicationContext":
                    return new AndroidJavaObject("android.content.Context");
                case "android.widget.Toast.makeText":
                    return new AndroidJavaObject("android.widget.Toast", args[1] is AndroidJavaObject ? ((AndroidJavaObject)args[1]).m_Value : args[1]);
                case "android.widget.Toast#show":
                    Engine.Print("[toast] " + m_Value);
                    return null;
                case "org.roid.sharp.ILBridge.setVideoCompleteCallback":
                    s_VideoObject = (string)args[0];
                    s_VideoMethod = (string)args[1];
                    return null;
                case "org.roid.sharp.ILBridge.mediaLoadVideo":
                    // The "video" is watched to the end at once; the bridge then calls back into the scene.
                    Engine.Print("[android] ILBridge.mediaLoadVideo");
                    GameObject target = s_VideoObject != null ? GameObject.Find(s_VideoObject) : null;
                    if (target != null)
                    {
                        target.SendMessage(s_VideoMethod);
                    }
                    return null;
                case "org.roid.sharp.ILBridge.getMediaFlag":
                    return 0;
                case "org.roid.sharp.ILBridge.exit":
                    Engine.Print("[android] ILBridge.exit");
                    Application.Quit();
                    return null;
            }
            Engine.Print("[android] " + m_ClassName + "." + method + "(" + string.Join(", ", args.Select(a => a is AndroidJavaObject ? ((AndroidJavaObject)a).m_ClassName : Convert.ToString(a))) + ")");
            return null;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
