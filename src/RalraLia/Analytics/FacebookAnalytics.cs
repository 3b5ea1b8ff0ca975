/*
 * Sends analytics to the Facebook SDK. Both startup and resume activate the app, and if the SDK is
 * not yet initialized they call FB.Init first and activate from its callback. Events go straight
 * to FB.LogAppEvent.
 */
using System.Collections.Generic;
using RalraLia.Analytics;
using Facebook.Unity;
using UnityEngine;

namespace RalraLia.Analytics
{
    public class FacebookAnalytics : IAnalytic
    {
        public FacebookAnalytics()
        {
            
        }
        public void Init()
        { 
            if (FB.IsInitialized)
            {
                FB.ActivateApp();
                
            }
            else
            {
                //Handle FB.Init
                FB.Init( ()=> {
                    // Activation is deferred to the init callback so that it runs only after
                    // initialization has completed.
                    FB.ActivateApp();
                } );
            }
            
        }

        public void TrackEvent(string eventName)
        {
            FB.LogAppEvent(eventName);
        }

        public void TrackEvent(string eventName, Dictionary<string, object> parameters)
        {
            
            // The null middle argument leaves the optional value-to-sum unset, so only the name
            // and the parameters are logged.
            FB.LogAppEvent(eventName, null, parameters);
        }

        /// <summary>
        /// Only a resume (Paused false) activates again. Moving to the background does nothing
        /// here.
        /// </summary>
        public void ApplicationOnPause(bool Paused)
        {

            // Check the pauseStatus to see if we are in the foreground
            // or background
            if (!Paused)
            {
                //app resume
                if (FB.IsInitialized) {
                    FB.ActivateApp();
                } else {
                    //Handle FB.Init
                    FB.Init( ()=> {
                        FB.ActivateApp();
                    } );
                }
            }
        
        }
        

        
    }
}
