// Stand-in for the Firebase SDK (app dependencies check and Analytics): events are logged.
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase
{
    public enum DependencyStatus { Available }

    public class FirebaseApp
    {
        public static FirebaseApp DefaultInstance { get; } = new FirebaseApp();

        static FirebaseApp()
        {
            Engine.OnTweenUpdate += dt => Analytics.FirebaseAnalytics.Flush();
        }

        public static Task<DependencyStatus> CheckAndFixDependenciesAsync()
        {
            // Returns an already completed task that reports Available, without the dependency
            // check the real SDK makes.
            return Task.FromResult(DependencyStatus.Available);
        }
    }
}

namespace Firebase.Analytics
{
    public class Parameter
    {
        internal readonly string name, value;

        public Parameter(string parameterName, string parameterValue)
        {
            name = parameterName;
            value = parameterValue;
        }
    }

    public static class FirebaseAnalytics
    {
        public const string EventLogin = "login";
        static readonly ConcurrentQueue<string> pending = new ConcurrentQueue<string>();

        internal static void Flush()
        {
            string line;
            while (pending.TryDequeue(out line))
                Engine.Print(line);
        }

        public static void LogEvent(string name, params Parameter[] parameters)
        {
            // Queued: the game logs from the pool thread its ContinueWith runs on; the frame loop prints them.
            pending.Enqueue("[event] firebase " + name + string.Concat(parameters.Select(p => " " + p.name + "=" + p.value)));
        }
    }
}
