/*
 * Passes each analytics call on to every backend, Facebook and then Firebase, in the order Start
 * adds them. The list stays empty until Start runs, so events tracked before then reach no
 * backend. Pause changes are forwarded so that each backend can react to a resume.
 */
using System.Collections.Generic;
using RalraLia.Analytics;
using UnityEngine;

public class TrackingManager : SingletonMono<TrackingManager>
{
    private List<IAnalytic> Analytics = new List<IAnalytic>();

    // Start is called before the first frame update
    void Start()
    {
        Analytics.Add(new FacebookAnalytics());
        Analytics.Add(new FirebaseAnalytics());

        foreach (var analytic in Analytics)
        {
            analytic.Init();
        }
    }

    public void TrackEvent(string eventName)
    {
        foreach (var analytic in Analytics)
        {
            analytic.TrackEvent(eventName);
        }
    }

    public void TrackEvent(string eventName, Dictionary<string, object> parameters)
    {
        foreach (var analytic in Analytics)
        {
            analytic.TrackEvent(eventName, parameters);
        }
    }



    public void TrackEvent(string eventName, string Key,string value)
    {

        Dictionary <string,object> dict = new Dictionary<string, object>();
        // Wraps a single pair in a new dictionary. For example, ("level_end", "level", "3") sends
        // the parameters {level: "3"}.
        dict[Key] = value;
        TrackEvent(eventName, dict);
    }

    private void OnApplicationQuit()
    {
    }
    
    void OnApplicationPause(bool pauseStatus)
    {
        foreach (var analytic in Analytics)
        {
            analytic.ApplicationOnPause(pauseStatus);
        }
    }
    
}
