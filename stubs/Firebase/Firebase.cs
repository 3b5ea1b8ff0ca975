// Stand-in for the Firebase SDK (app dependencies check and Analytics): events are logged.
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase
{
    public enum DependencyStatus { Available, UnavailableDisabled, UnavailableInvalid, UnavailableMissing, UnavailableOther }

    public class FirebaseApp
    {
        internal static int mainThread = -1, checks, offThreadLogs;

        public static FirebaseApp DefaultInstance { get; } = new FirebaseApp();

        static FirebaseApp()
        {
            Engine.OnTweenUpdate += dt =>
            {
                if (!SpinWait.SpinUntil(() => Volatile.Read(ref offThreadLogs) >= Volatile.Read(ref checks), 2000))
                    Volatile.Write(ref offThreadLogs, Volatile.Read(ref checks));
                Analytics.FirebaseAnalytics.Flush();
            };
        }

        // The game continues this task with ContinueWith, which runs on a pool thread and logs one event when
        // dependencies are available; the frame hook above waits for that line so runs stay repeatable.
        public static Task<DependencyStatus> CheckAndFixDependenciesAsync()
        {
            mainThread = Environment.CurrentManagedThreadId;
            Interlocked.Increment(ref checks);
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
            pending.Enqueue("[event] firebase " + name + string.Concat(parameters.Select(p => " " + p.name + "=" + p.value)));
            if (FirebaseApp.mainThread == -1 || FirebaseApp.mainThread == Environment.CurrentManagedThreadId)
                Flush();
            else
                Interlocked.Increment(ref FirebaseApp.offThreadLogs);
        }
    }
}
