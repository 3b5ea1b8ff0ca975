// Host part: builds objects as the editor's inspector had wired them. Each public field of an engine type gets a
// child named after the field with that component, and each public handler method a Button that calls it. Art is blank.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class UiBuilder
{
    // Array lengths that the callers index, by "Type.field".
    static readonly Dictionary<string, int> Lengths = new Dictionary<string, int>
    {
        ["SelectModeView.BTN_MODES"] = 4,
        ["UI2DManager.UIList"] = 5,
        ["DailyRewardDialog.DayText"] = 7,
        ["DailyRewardDialog.ClaimedObj"] = 7,
        ["BoosterDialog.BoosterRemainText"] = 3,
        ["BoosterDialog.BoosterUseText"] = 3,
        ["CasinoView.RewardImages"] = 8,
        ["CasinoView.RewardTexts"] = 8,
        ["CasinoView.RewardImageSprites"] = 3,
        ["TutorialView.tutorialStep"] = 3,
        ["IAPShopView.OBJ_FIRSTPURCHASE"] = 2,
        ["DailyTaskPanel.dailyTaskList"] = 6,
    };

    // Handlers with an int argument: how many indices the scene wired.
    static readonly Dictionary<string, int> HandlerArgs = new Dictionary<string, int>
    {
        ["OnSelectMode"] = 4,
        ["OnFighterPack"] = 7,
        ["OnBuyIAPPack"] = 8,
        ["AdsBoost"] = 3,
    };

    // Fields that hold a prefab of a game component rather than a plain UI object.
    static readonly Dictionary<string, Type> PrefabFields = new Dictionary<string, Type>
    {
        ["ArcadeView.characterItem"] = typeof(CharacterItem),
        ["VersusView.characterItem"] = typeof(CharacterItem),
        ["ShopView.shopItem"] = typeof(ShopItem),
    };

    // Labels the scene placed inside a handler's button (their code colours the parent's Image).
    static readonly Dictionary<string, string> InsideButton = new Dictionary<string, string>
    {
        ["SettingView.LBL_SOUND"] = "OnSoundChange",
        ["SettingView.LBL_MUSIC"] = "OnMusicChange",
        ["SettingView.LBL_VIBRATE"] = "OnVibrateChange",
        ["ShopItem.LBL_PRICE"] = "BTN_UNLOCK",
        ["ShopItem.VIEWADS"] = "BTN_UNLOCK",
    };

    // Handlers the scene wired onto a button field of the same component instead of a button of their own.
    static readonly Dictionary<string, string> HandlerOnField = new Dictionary<string, string>
    {
        ["NoelGiftDialog.OnOK"] = "OKButton",
        ["NoelGiftDialog.OnClaim"] = "ClaimButton",
        ["DailyTaskPanel.DoubleReward"] = "BTN_DAILY_TASK_X2",
        ["DailyTaskPanel.RefreshTask"] = "BTN_DAILY_TASK_REFRESH",
        ["VersusView.OnP1ChooseDone"] = "P1DoneBtn",
        ["VersusView.OnP2ChooseDone"] = "P2DoneBtn",
        ["RewardView.OnClaim"] = "BTN_CLAIM",
        ["RewardView.OnMainMenu"] = "BTN_MAIN_MENU",
        ["RewardView.OnReborn"] = "BTN_REBORN",
        ["RewardView.OnRebornDiamond"] = "BTN_REBORN_DIAMOND",
    };

    // Parts whose art carries a caption; their Text shows the part's name.
    static readonly HashSet<string> Captioned = new HashSet<string> { "TutorialView.tutorialStep" };

    // Handlers are the public "On..." methods and these; engine messages are not.
    static readonly HashSet<string> OtherHandlers = new HashSet<string>
    {
        "FreeSpin", "BuySpin", "AdsSpin", "ShowOfferWall", "DoubleReward", "RefreshTask", "AdsBoost",
    };
    static readonly HashSet<string> Messages = new HashSet<string>
    {
        "OnEnable", "OnDisable", "OnDestroy", "OnGUI", "OnSpawned", "OnDespawned", "OnApplicationPause",
        "OnApplicationQuit", "OnValidate",
    };

    public static GameObject Prefab(Type type, string name)
    {
        GameObject root = new GameObject(name);
        root.SetActive(false);
        root.AddComponent<RectTransform>();
        Add(root, type, 0);
        Engine.MakePrefab(root);
        root.SetActive(true);
        return root;
    }

    // Adds the component and wires its fields and handlers.
    public static Component Add(GameObject go, Type type, int depth, bool handlers = true)
    {
        Component comp = go.GetComponent(type) ?? go.AddComponent(type);
        foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)))
                continue;
            Type ft = f.FieldType;
            string key = type.Name + "." + f.Name;
            if (PrefabFields.TryGetValue(key, out Type prefabType))
            {
                f.SetValue(comp, Prefab(prefabType, f.Name));
            }
            else if (ft.IsArray && IsPart(ft.GetElementType()))
            {
                Lengths.TryGetValue(key, out int n);
                Array arr = Array.CreateInstance(ft.GetElementType(), n);
                for (int i = 0; i < n; i++)
                {
                    arr.SetValue(Part(go, f.Name + i, ft.GetElementType(), depth), i);
                    if (Captioned.Contains(key))
                        go.transform.Find(f.Name + i + "/Text").GetComponent<Text>().text = f.Name + i;
                }
                f.SetValue(comp, arr);
            }
            else if (ft == typeof(Sprite[]) && Lengths.TryGetValue(key, out int sprites))
            {
                // Art the callers index: blank sprites named after the field.
                f.SetValue(comp, Enumerable.Range(0, sprites).Select(i => Resources.Load<Sprite>(f.Name + i)).ToArray());
            }
            else if (IsPart(ft) && (f.GetValue(comp) as UnityEngine.Object) == null)
            {
                f.SetValue(comp, Part(go, f.Name, ft, depth));
            }
            else if (f.GetValue(comp) == null && (ft.IsArray || ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)))
            {
                // The editor saves empty lists, never null ones.
                f.SetValue(comp, ft.IsArray ? Array.CreateInstance(ft.GetElementType(), 0) : Activator.CreateInstance(ft));
            }
        }
        foreach (MethodInfo m in type.GetMethods(BindingFlags.Public | BindingFlags.Instance))
        {
            if (!handlers)
                break;
            if (m.ReturnType != typeof(void) || m.IsSpecialName || Messages.Contains(m.Name)
                || !(m.Name.StartsWith("On") || OtherHandlers.Contains(m.Name))
                || m.DeclaringType.Assembly != typeof(View).Assembly)
                continue;
            ParameterInfo[] ps = m.GetParameters();
            if (ps.Length == 0)
                HandlerButton(go, comp, m.Name, null);
            else if (ps.Length == 1 && ps[0].ParameterType == typeof(int) && HandlerArgs.TryGetValue(m.Name, out int count))
                for (int i = 0; i < count; i++)
                    HandlerButton(go, comp, m.Name, i.ToString());
        }
        foreach (KeyValuePair<string, string> inside in InsideButton)
            if (inside.Key.StartsWith(type.Name + ".") && go.transform.Find(inside.Value) != null)
                go.transform.Find(inside.Key.Substring(type.Name.Length + 1)).SetParent(go.transform.Find(inside.Value), false);
        return comp;
    }

    static void HandlerButton(GameObject parent, Component target, string method, string arg)
    {
        string name = arg == null ? method : method + "(" + arg + ")";
        if (HandlerOnField.TryGetValue(target.GetType().Name + "." + method, out string field))
            name = field;
        else if (parent.transform.Find(name) != null)
            return;
        Button button = field != null ? parent.transform.Find(field).GetComponent<Button>() : (Button)Part(parent, name, typeof(Button), 9);
        button.onClick.AddPersistentListener(target, method, arg);
    }

    static bool IsPart(Type t)
    {
        if (t == typeof(GameObject))
            return true;
        if (!typeof(Component).IsAssignableFrom(t) || t.IsAbstract)
            return false;
        if (t.Assembly != typeof(View).Assembly)
            return true;
        for (Type b = t; b != null; b = b.BaseType)
            if (b.IsGenericType && b.GetGenericTypeDefinition() == typeof(SingletonMono<>))
                return false;
        return true;
    }

    // A child named after the field, holding what its type asks for.
    static object Part(GameObject parent, string name, Type type, int depth)
    {
        GameObject child = new GameObject(name);
        child.AddComponent<RectTransform>();
        child.transform.SetParent(parent.transform, false);
        if (type == typeof(GameObject) || type == typeof(Button))
        {
            Image image = child.AddComponent<Image>();
            Button button = child.AddComponent<Button>();
            GameObject label = new GameObject("Text");
            label.AddComponent<RectTransform>();
            label.transform.SetParent(child.transform, false);
            label.AddComponent<Text>();
            return type == typeof(GameObject) ? (object)child : button;
        }
        if (type == typeof(Transform) || type == typeof(RectTransform))
            return child.transform;
        if (type.Assembly == typeof(View).Assembly && depth < 3)
            return Add(child, type, depth + 1);
        Component part = child.AddComponent(type);
        if (part is Spine.Unity.SkeletonGraphic graphic)
            graphic.skeletonDataAsset = Resources.Load<Spine.Unity.SkeletonDataAsset>("Spine/Fighter");
        return part;
    }
}
