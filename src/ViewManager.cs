/*
 * Switches between pooled screen prefabs one at a time. A switch records the target and parameters
 * and updates a back stack. It then walks the current view out (hooks, texture unload, despawn),
 * spawns the target by name from the "ViewManager" pool, parks it off-screen for Setup and walks
 * it in. Walk-in and walk-out are coroutines started by name so a newer switch can stop a pending
 * one. The optional switch action runs only after the new view's WalkedIn.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using PathologicalGames;

public class ViewManager : SingletonMono<ViewManager>
{
    #region unity_inspector
    /// <summary>
    /// The inspector sets the first view shown; afterwards this holds the target of the latest
    /// switch.
    /// </summary>
    public ViewIndex currentViewIndex;
    #endregion

    #region unity_callback
    void Start()
    {
        StartCoroutine(Init());
    }

    /// <summary>
    /// Waits until the end of the first frame; the name table, stack and pool are assigned only
    /// here, right before the initial switch.
    /// </summary>
    IEnumerator Init()
    {
        yield return new WaitForEndOfFrame();
        viewDictionary = new Dictionary<ViewIndex, string>();
        stackView = new List<ViewIndex>();

        // The values are prefab names in the pool, passed to Spawn.
        viewDictionary[ViewIndex.EmptyView] = "EmptyView";
        viewDictionary[ViewIndex.MenuView] = "MenuView";
        viewDictionary[ViewIndex.ArcadeView] = "ArcadeView";
        viewDictionary[ViewIndex.VersusView] = "VersusView";
		viewDictionary[ViewIndex.PrepareFightView] = "PrepareFightView";

		viewDictionary[ViewIndex.SettingView] = "SettingView";
        viewDictionary[ViewIndex.CreditView] = "CreditView";
        viewDictionary[ViewIndex.PauseView] = "PauseView";
        viewDictionary[ViewIndex.HelpView] = "HelpView";
        viewDictionary[ViewIndex.SelectModeView] = "SelectModeView";
        viewDictionary[ViewIndex.ShopView] = "ShopView";
        viewDictionary[ViewIndex.RewardView] = "RewardView";
        viewDictionary[ViewIndex.IAPShopView] = "IAPShopView";
        viewDictionary[ViewIndex.TutorialView] = "TutorialView";
        viewDictionary[ViewIndex.CasinoView] = "CasinoView";

        viewPool = PoolManager.Pools["ViewManager"];
        SwitchView(currentViewIndex);
    }
    #endregion unity_callback

    #region methods
    /// <summary>
    /// Back stack of view IDs: a switch to the ID on top pops it, and any other switch pushes the
    /// view being left.
    /// </summary>
    public static List<ViewIndex> stackView = new List<ViewIndex>();
    /// <summary>
    /// Goes to the top entry, which _SwitchView then pops because it matches; e.g. stack [Menu,
    /// SelectMode] returns to SelectMode and leaves [Menu].
    /// </summary>
    public static void SwitchPrevious(ViewParams viewParams = null, Action switchAction = null)
    {
        int lastIndex = stackView.Count - 1;
        ViewIndex viewId = stackView[lastIndex];

        SwitchView(viewId, viewParams, switchAction);
    }

    /// <summary>
    /// Clears the back stack; _SwitchView then pushes the view being left, so one entry can remain.
    /// </summary>
    public static void BackEmptyWithView(ViewIndex viewID, ViewParams viewParams = null, Action switchAction = null)
    {
        stackView.Clear();
        SwitchView(viewID, viewParams, switchAction);
    }

    public static void SwitchView(Action switchAction)
    {
        // Switches to EmptyView, passing only a callback.
        SwitchView(ViewIndex.EmptyView, null, switchAction);
    }

    public static void SwitchView(ViewIndex viewID)
    {
        SingletonMono<ViewManager>.I._SwitchView(viewID, null, null);
    }

    public static void SwitchView(ViewIndex viewID, Action switchAction)
    {
        SingletonMono<ViewManager>.I._SwitchView(viewID, null, switchAction);
    }

    public static void SwitchView(ViewIndex viewID, ViewParams viewParams, Action switchAction = null)
    {
        SingletonMono<ViewManager>.I._SwitchView(viewID, viewParams, switchAction);
    }

    private void _SwitchView(ViewIndex viewID, ViewParams viewParams, Action _switchAction)
    {
        // Stops a pending walk-in or walk-out so only the newest switch proceeds.
        StopCoroutine("ExecuteWalkIn");
        StopCoroutine("ExecuteWalkOut");

        currentViewIndex = viewID;
        paramSwitchView = viewParams;
        switchAction = _switchAction;
        // Trace: Menu to Arcade pushes Menu; Arcade back to Menu finds Menu on top and pops it
        // instead of pushing Arcade.
        if (stackView.Count > 0)
        {
            int lastIndex = stackView.Count - 1;
            if (stackView[lastIndex] == currentViewIndex)
            {
                stackView.RemoveAt(lastIndex);
            }
            else
            {
                if (currentView != null)
                {
                    stackView.Add(currentView.viewID);
                }
            }
        }
        else
        {
            if (currentView != null)
            {
                stackView.Add(currentView.viewID);
            }
        }

        // With no view on screen, as on the first switch, the target is spawned at once.
        if (currentView == null)
        {
            LoadNextView();
        }
        else
        {
            StartCoroutine("ExecuteWalkOut");
        }
    }

    public static void RefreshView()
    {
        SingletonMono<ViewManager>.I._RefreshView();
    }

    private void _RefreshView()
    {
        if (currentView != null)
        {
            currentView.Refresh();
        }
    }

    //Load the 2nd view from the view want to change to
    private void LoadNextView()
    {
        // A view spawned earlier but never walked in is returned to the pool before the target is
        // spawned.
        if (nextView != null)
        {
            viewPool.Despawn(nextView.transform);
        }

        // Spawns by the name from viewDictionary, so the target ID must have an entry there.
        nextView = viewPool.Spawn(viewDictionary[currentViewIndex]).GetComponent<View>();

        if (nextView == null)
        {
            Debug.LogError("[ViewManager] Not found " + currentViewIndex.ToString());
            return;
        }

        // Setup runs while the view is parked at standByPos, far off to the side.
        MoveViewToStandByViewsArea(nextView);
        nextView.Setup(paramSwitchView);

        StartCoroutine("ExecuteWalkIn");
    }

    private IEnumerator ExecuteWalkIn()
    {
        currentView = nextView;
        currentView.viewID = currentViewIndex;

        // Cleared so a later LoadNextView does not despawn the view now on screen.
        nextView = null;

        currentView.PreWalkIn();
        MoveViewToCamera(currentView);

        // WalkIn is called once, and its return value is the delay before WalkedIn.
        yield return new WaitForSeconds(currentView.WalkIn());

        currentView.WalkedIn();

        if (switchAction != null)
        {
            switchAction();
        }
    }

    private IEnumerator ExecuteWalkOut()
    {
        currentView.PreWalkOut();
        yield return new WaitForSeconds(currentView.WalkOut());

        currentView.WalkedOut();

        currentView.SwitchingView();

        if (currentView != null)
        {

            // The listed textures are unloaded before the view goes back to the pool.
            var textures = currentView.texturesUnloadWhenDestroy;
            foreach (var t in textures)
            {
                if (t != null)
                {
                    Resources.UnloadAsset(t);
                }
            }
            viewPool.Despawn(currentView.transform);
        }
        currentView = null;

        UnloadResources(false);

        // The target is loaded only after the old view has fully walked out and been despawned.
        LoadNextView();

        yield break;
    }

    private void UnloadResources(bool forceUnload = false)
    {
    }

    private void MoveViewToStandByViewsArea(View view)
    {
        view.transform.SetParent(gameObject.transform);
        view.transform.localScale = Vector3.one;
        view.transform.localPosition = standByPos;
    }

    private void MoveViewToCamera(View view)
    {
        view.transform.SetParent(gameObject.transform);
        view.transform.localScale = Vector3.one;
        view.transform.localPosition = originPos;
    }

    /// <summary>
    /// Far off-screen x position where views wait during Setup.
    /// </summary>
    private Vector3 standByPos = new Vector3(-1000000, 0, 0); // use only x axis
    private Vector3 originPos = new Vector3(0, 0, 0);

    private Action switchAction;

    private Dictionary<ViewIndex, string> viewDictionary;

    private View currentView;
    private View nextView;
    private ViewParams paramSwitchView;

    private SpawnPool viewPool;
    #endregion methods
}
