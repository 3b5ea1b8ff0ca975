/*
 * Adapts Firebase Analytics to the IAnalytic interface. Init checks Firebase dependencies
 * asynchronously and, only if they are available, stores the default app and logs a login event.
 * Until that app is stored, both TrackEvent overloads return without logging anything.
 */
using System.Collections.Generic;
using Firebase;

namespace RalraLia.Analytics
{
    public class FirebaseAnalytics : IAnalytic
    {
        /// <summary>
        /// Stays null until the dependency check succeeds, and every tracking call tests it first.
        /// </summary>
        private FirebaseApp mInstance;

        public FirebaseAnalytics()
        {
        }

        public void ApplicationOnPause(bool Paused)
        {
            if (mInstance == null)
                return;

            if (!Paused)
            {
            }
        }

        public void Init()
        {
            // Firebase
            Firebase.FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task =>
            {
                // Runs as a task continuation, so mInstance may be set some time after Init has
                // returned.
                var dependencyStatus = task.Result;
                if (dependencyStatus == Firebase.DependencyStatus.Available)
                {
                    mInstance = Firebase.FirebaseApp.DefaultInstance;
                    Firebase.Analytics.FirebaseAnalytics.LogEvent(Firebase.Analytics.FirebaseAnalytics.EventLogin);
                }
                else
                {
                    UnityEngine.Debug.LogError(string.Format("Could not resolve all Firebase dependencies: {0}", dependencyStatus));
                    // Firebase Unity SDK is not safe to use here.
                }
            });
        }

        public void TrackEvent(string eventName)
        {
            if (mInstance == null)
                return;

            Firebase.Analytics.FirebaseAnalytics.LogEvent(eventName);
        }
        public void TrackEvent(string eventName, Dictionary<string, object> parameters)
        {
            if (mInstance == null)
                return;

            // Each dictionary value is sent as its ToString text, in the dictionary's enumeration
            // order.
            Firebase.Analytics.Parameter[] eventParams = new Firebase.Analytics.Parameter[parameters.Count];
            int i = 0;
            foreach (var kp in parameters)
            {
                eventParams[i++] = new Firebase.Analytics.Parameter(kp.Key, kp.Value.ToString());
            }
            Firebase.Analytics.FirebaseAnalytics.LogEvent(eventName, eventParams);
        }
    }
}
