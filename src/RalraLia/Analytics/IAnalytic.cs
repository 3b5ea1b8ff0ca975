/*
 * Contract for an analytics backend: it is initialized, records named events with or without a
 * parameter dictionary, and is told when the app pauses.
 */
using System.Collections.Generic;

namespace RalraLia.Analytics
{
    public interface IAnalytic
    {
        void Init();
        void TrackEvent(string eventName);
        void TrackEvent(string eventName, Dictionary<string, object> parameters);
        void ApplicationOnPause(bool Paused);
    }
}
