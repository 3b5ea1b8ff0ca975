// Stand-in for the Facebook SDK (Facebook.Unity.FB): initialises at once and logs app events.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public static class FB
    {
        static FB()
        {
            Engine.OnReset += () => IsInitialized = false;
        }

        public static bool IsInitialized { get; private set; }

        /// <summary>
        /// Marks initialisation done and calls back at once, while the Facebook SDK initialises
        /// asynchronously.
        /// </summary>
        public static void Init(InitDelegate onInitComplete = null)
        {
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        public static void ActivateApp()
        {
            Engine.Print("[event] facebook activate_app");
        }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            string args = parameters == null ? "" : " " + string.Join(" ", parameters.Select(kv => kv.Key + "=" + kv.Value));
            Engine.Print("[event] facebook " + logEvent + (valueToSum.HasValue ? " " + valueToSum.Value : "") + args);
        }
    }
}
