// Host part: what the engine's scene files hold, built in code by SceneIndex (0 Boot, 1 Empty, 2 MainScene, 3 Battle),
// and the prefabs that Resources.Load and the pools hand out.
using System;
using System.Linq;
using PathologicalGames;
using UnityEngine;

public static class Scenes
{
    /// <summary>
    /// Each type name must also be a ViewIndex member name, because the view's ID is parsed from
    /// type.Name when the pool is filled.
    /// </summary>
    static readonly Type[] ViewTypes =
    {
        typeof(EmptyView), typeof(MenuView), typeof(ArcadeView), typeof(VersusView), typeof(PrepareFightView),
        typeof(UnlockFighterView), typeof(SettingView), typeof(CreditView), typeof(PauseView), typeof(HelpView),
        typeof(SelectModeView), typeof(ShopView), typeof(RewardView), typeof(IAPShopView), typeof(TutorialView),
        typeof(CasinoView),
    };

    public static void Build(int index)
    {
        // Only indices 0 and 3 build anything; any other index loads with no built objects.
        if (index == 0)
            BuildBoot();
        else if (index == 3)
            BattleScene.Build();
    }

    // A scene object with its component wired and kept across loads, as the Boot scene's objects are.
    static T Persistent<T>(string name, bool handlers = false) where T : Component
    {
        GameObject go = new GameObject(name);
        // Handler buttons default to off for these scene objects, so only the fields get their
        // child parts.
        T comp = (T)UiBuilder.Add(go, typeof(T), 0, handlers);
        go.AddComponent<GlobalData>();
        return comp;
    }

    static void BuildBoot()
    {
        ViewManager viewManager = Persistent<ViewManager>("ViewManager");
        // The menu view is set as the view to show first.
        viewManager.currentViewIndex = ViewIndex.MenuView;
        // The ViewManager object also holds the pool named ViewManager, with one prefab pool per
        // view type.
        SpawnPool pool = viewManager.gameObject.AddComponent<SpawnPool>();
        pool.poolName = "ViewManager";
        foreach (Type type in ViewTypes)
        {
            GameObject prefab = UiBuilder.Prefab(type, type.Name);
            prefab.GetComponent<View>().viewID = (ViewIndex)Enum.Parse(typeof(ViewIndex), type.Name);
            pool.CreatePrefabPool(new PrefabPool(prefab.transform));
        }

        GlobalGUI gui = Persistent<GlobalGUI>("GlobalGUI");
        // Both loading panels start hidden.
        gui.loadBattle.gameObject.SetActive(false);
        gui.loadMainMenu.gameObject.SetActive(false);
        Persistent<UI2DManager>("UI2DManager");
        DialogManager dialogs = Persistent<DialogManager>("DialogManager");
        // One dialog prefab is built for every DialogIndex value except None, in the order the
        // enum lists them.
        foreach (DialogIndex index in Enum.GetValues(typeof(DialogIndex)).Cast<DialogIndex>().Where(i => i != DialogIndex.None))
            dialogs.dialogPrefabs.Add(DialogPrefab(index));

        Persistent<AudioManager>("AudioManager");
        Persistent<DataManager>("DataManager");
        Persistent<GameManager>("GameManager");
        Persistent<ShopManager>("ShopManager");
        Persistent<TrackingManager>("TrackingManager");
        Persistent<GiftCodeManager>("GiftCodeManager");
        Persistent<AdsManager>("AdsManager");
    }

    static BaseDialog DialogPrefab(DialogIndex index)
    {
        string name = index.ToString();
        // HelpDialog uses plain BaseDialog. Every name starting with BuyFighterPack shares
        // BuyFighterPackDialog. Any other dialog uses the game type with the same name.
        Type type = index == DialogIndex.HelpDialog ? typeof(BaseDialog)
            : name.StartsWith("BuyFighterPack") ? typeof(BuyFighterPackDialog)
            : typeof(View).Assembly.GetType(name);
        GameObject root = UiBuilder.Prefab(type, name);
        // Each dialog gets an empty child named Content.
        GameObject content = new GameObject("Content");
        content.AddComponent<RectTransform>();
        content.transform.SetParent(root.transform, false);
        BaseDialog dialog = root.GetComponent<BaseDialog>();
        dialog.dialogID = index;
        // The pack's place in ShopManager.AGamePack.
        if (dialog is BuyFighterPackDialog pack)
            pack.PackIndex = (int)index - 2;
        return dialog;
    }

    // The prefabs and assets that Resources.Load hands out.
    public static void RegisterPrefabs()
    {
        BattleScene.RegisterPrefabs();
    }
}
