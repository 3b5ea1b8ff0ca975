/*
 * Base class for screens driven by ViewManager, which calls Setup, PreWalkIn, WalkIn and WalkedIn
 * on entry, and PreWalkOut, WalkOut, WalkedOut and SwitchingView on exit. The defaults do no work.
 */
using UnityEngine;

public class View : MonoBehaviour
{
    #region unity_inspector
    public ViewIndex viewID;
    /// <summary>
    /// Textures ViewManager unloads with Resources.UnloadAsset before despawning this view; null
    /// entries are skipped.
    /// </summary>
    public Texture2D[] texturesUnloadWhenDestroy;
    #endregion

    #region unity_callback
    #endregion unity_callback

    public virtual void Setup(ViewParams viewParams) { }

    public virtual void Refresh() { }

    public void SwitchingView() { }


    public virtual bool PreWalkIn()
    {
        return true;
    }

    public virtual bool PreWalkOut()
    {
        return true;
    }

    public virtual void WalkedIn()
    {
    }

    public virtual void WalkedOut()
    {
    }

    /// <summary>
    /// Seconds ViewManager waits before calling WalkedIn; 0 means it continues on the next frame.
    /// </summary>
    public virtual float WalkIn()
    {
        return 0;
    }

    public virtual float WalkOut()
    {
        return 0;
    }
}
