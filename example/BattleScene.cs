// Host part: the Battle scene (3) and the fight prefabs that Resources.Load hands out.
using System;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public static class BattleScene
{
    /// <summary>
    /// The player's hitbox sits on layer 8 and the AI's on layer 9. Each fighter's opMask is built
    /// from the other side's layer, so the player gets 1 &lt;&lt; 9 = 512 and the AI gets 1
    /// &lt;&lt; 8 = 256.
    /// </summary>
    const int PlayerHitbox = 8, AiHitbox = 9, BeamLayer = 10;

    /// <summary>
    /// Creates the battle scene's manager, GUI and camera. The GUI is added with handler buttons
    /// turned off, so the menu button is the only handler wired here, and it is wired by hand.
    /// </summary>
    public static void Build()
    {
        new GameObject("InGameManager").AddComponent<InGameManager>();

        GameObject guiObject = new GameObject("InGameGUI");
        guiObject.AddComponent<RectTransform>();
        // Passing false means UiBuilder adds no handler buttons for InGameGUI. Any button the
        // scene needs must be wired explicitly, as the next line does for OnPause.
        InGameGUI gui = (InGameGUI)UiBuilder.Add(guiObject, typeof(InGameGUI), 0, false);
        gui.menuBtn.GetComponent<Button>().onClick.AddPersistentListener(gui, "OnPause");
        Label(gui.pushBtn, "PUSH");
        Label(gui.readyFX, "READY");
        Label(gui.fightFX, "FIGHT");
        Label(gui.koFX, "KO");
        Label(gui.winFX, "WIN");
        Label(gui.loseFX, "LOSE");
        Label(gui.newEnemyFX, "NEW ENEMY");

        // The MainCamera tag lets Unity's Camera.main find this object. The shake component sits
        // on a child named Shake rather than on the camera itself.
        GameObject cam = new GameObject("Main Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<CameraFxHandle>();
        Child(cam, "Shake").AddComponent<CameraShake>();
    }

    /// <summary>
    /// Writes into the first Text found on the object or below it. The GUI parts built by UiBuilder
    /// carry a child named Text for this.
    /// </summary>
    static void Label(GameObject go, string text)
    {
        go.GetComponentInChildren<Text>().text = text;
    }

    /// <summary>
    /// Builds every battle prefab in one pass. HitFx is built first because the fighters reuse its
    /// transform as their block effect.
    /// </summary>
    public static void RegisterPrefabs()
    {
        Transform hitFx = Fx("Effects/HitFx", true);
        Fx("Effects/KiMuzzle", true);
        Fx("Effects/CounterFx", true);
        Fx("Effects/UltimatePrepare", false);
        Fx("Effects/UltimateAura", false);
        Skill<KiBlast>("Skills/KiBlast");
        Skill<CounterKi>("Skills/CounterKi");
        Kameha();
        Map("Map/Map_1");
        Map("Map/Map_2");

        // Effects built with register false get no Resources path. They are reached only through
        // the fields that fillEffects and Fighter set.
        Transform ghostFx = Fx("GhostFx", true, false);
        Transform aura = Fx("AuraFx", false), ground1 = Fx("ChargeKiGround1", false, false);
        Transform ground2 = Fx("ChargeKiGround2", false, false), tranformAura = Fx("TranformAura", false);
        Transform superAura = Fx("SuperAura", false, false), jump = Fx("JumpFx", true), move = Fx("MoveFx", true);
        Transform smoke = Fx("SmokeFx", true), smash = Fx("GroundSmash", true, false);
        // One delegate fills both fighters' effect sets, so the player and the AI point at the
        // same effect prefabs.
        Action<FighterEffectSpam> fillEffects = spam =>
        {
            spam.ghostPrefab = ghostFx;
            spam.auraPrefab = Item(aura);
            spam.chargeKiGround1Prefab = Item(ground1);
            spam.chargeKiGround2Prefab = Item(ground2);
            spam.tranformAuraPrefab = Item(tranformAura);
            spam.superAuraFx = Item(superAura);
            spam.jumpFXPrefab = Item(jump);
            spam.moveFXPrefab = Item(move);
            spam.smokeFXPrefab = Item(smoke);
            spam.groundSmash = Item(smash);
            // The block effect reuses the HitFx prefab that is registered under Effects/HitFx.
            spam.blockFxPrefab = Item(hitFx);
        };
        // The player takes layer 8 and targets layer 9; the AI line below swaps the two.
        Fighter("Characters/PLAYER", typeof(PlayerControl), PlayerHitbox, AiHitbox, fillEffects, ghostFx);
        Fighter("Characters/AI", typeof(NpcControl), AiHitbox, PlayerHitbox, fillEffects, ghostFx);
    }

    /// <summary>
    /// SetParent with worldPositionStays false keeps the child's local position, rotation and scale
    /// at their defaults under the parent.
    /// </summary>
    static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    /// <summary>
    /// The root arrives inactive from Root, goes through Engine.MakePrefab, and is only then
    /// activated. A null path skips Resources.Register, so the object is reachable only through the
    /// returned reference.
    /// </summary>
    static GameObject Prefab(GameObject root, string path)
    {
        Engine.MakePrefab(root);
        root.SetActive(true);
        if (path != null)
            Resources.Register(path, root);
        return root;
    }

    static GameObject Root(string path)
    {
        // The object is named after the last path segment, so "Effects/HitFx" gives "HitFx". For
        // "GhostFx", which has no slash, LastIndexOf returns -1 and the +1 makes the substring
        // start at 0, keeping the whole string.
        GameObject root = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
        root.SetActive(false);
        return root;
    }

    // A sprite effect; the pooled ones that end by themselves carry AutoDestroyFX.
    static Transform Fx(string path, bool autoDestroy, bool register = true)
    {
        GameObject root = Root(path);
        // Every effect gets a blank sprite as its only art.
        root.AddComponent<SpriteRenderer>().sprite = new Sprite();
        if (autoDestroy)
            root.AddComponent<AutoDestroyFX>();
        return Prefab(root, register ? path : null).transform;
    }

    static FighterEffectItem Item(Transform prefab)
    {
        // Each fighter effect is placed 5 units above the fighter's origin.
        return new FighterEffectItem { prefab = prefab, offset = new Vector3(0, 5, 0) };
    }

    static void Skill<T>(string path) where T : BaseSkill
    {
        // Skills are built like effects, with a blank sprite, plus the skill component of type T.
        GameObject root = Root(path);
        root.AddComponent<SpriteRenderer>().sprite = new Sprite();
        root.AddComponent<T>();
        Prefab(root, path);
    }

    static void Kameha()
    {
        // The beam is tagged KI_BEAM on layer 10, has a box collider, moves at speed 400 with
        // height 30, and is drawn from three child sprites: start, middle and end.
        GameObject root = Root("Skills/Kameha");
        root.tag = "KI_BEAM";
        root.layer = BeamLayer;
        root.AddComponent<BoxCollider2D>();
        Kameha beam = root.AddComponent<Kameha>();
        beam.moveSpeed = 400;
        beam.height = 30;
        beam.startPoint = BeamPart(root, "startPoint");
        beam.midPoint = BeamPart(root, "midPoint");
        beam.endPoint = BeamPart(root, "endPoint");
        Prefab(root, "Skills/Kameha");
    }

    static Transform BeamPart(GameObject root, string name)
    {
        GameObject go = Child(root, name);
        go.AddComponent<SpriteRenderer>().sprite = new Sprite();
        return go.transform;
    }

    static void Map(string path)
    {
        // The arena spans x from -400 to 400 and y from 0 (ground) to 300 (sky).
        GameObject root = Root(path);
        root.tag = "MAP";
        MapInfo map = root.AddComponent<MapInfo>();
        map.left = -400;
        map.right = 400;
        map.ground = 0;
        map.sky = 300;
        map.p1SpawmPoint = Child(root, "p1SpawmPoint").transform;
        // The two spawn points sit at local x -100 and 100, so the fighters start 200 units apart
        // on the ground line.
        map.p1SpawmPoint.localPosition = new Vector3(-100, 0, 0);
        map.p2SpawmPoint = Child(root, "p2SpawmPoint").transform;
        map.p2SpawmPoint.localPosition = new Vector3(100, 0, 0);
        Prefab(root, path);
    }

    // A fighter: controller on the root, BODY with SPRITE, ghost, attack collider and hitbox under it.
    static void Fighter(string path, Type control, int ownLayer, int opLayer, Action<FighterEffectSpam> fillEffects, Transform ghostFx)
    {
        // The controller is added through its Type, so the same builder serves PlayerControl and
        // NpcControl. Only NpcControl also gets an AIControl.
        GameObject root = Root(path);
        BaseCharacter fighter = (BaseCharacter)root.AddComponent(control);
        fighter.opMask = 1 << opLayer;
        if (control == typeof(NpcControl))
            root.AddComponent<AIControl>();
        fillEffects(root.AddComponent<FighterEffectSpam>());
        root.AddComponent<AudioHandle>();
        root.AddComponent<SpineAnimator>();
        root.AddComponent<FighterMoveController2D>();

        GameObject body = Child(root, "BODY");
        // The body's own box is 30 by 60 and starts disabled; hits are taken by the HITBOX child
        // below.
        BoxCollider2D bodyBox = body.AddComponent<BoxCollider2D>();
        bodyBox.size = new Vector2(30, 60);
        bodyBox.enabled = false;
        GameObject sprite = Child(body, "SPRITE");
        // The fighter's skeleton art comes from the asset loaded at Spine/Fighter.
        sprite.AddComponent<SkeletonAnimation>().skeletonDataAsset = Resources.Load<SkeletonDataAsset>("Spine/Fighter");
        GhostEffect ghost = Child(body, "GHOST").AddComponent<GhostEffect>();
        ghost.ghostPrefabs = ghostFx;
        ghost.spriteRenderer = ghost.gameObject.AddComponent<SpriteRenderer>();

        GameObject atk = Child(body, "ATK_COLLIDER");
        // The attack collider is a 40 by 40 box centred 25 units forward and 25 up. It starts
        // inactive and aims its opMask at the opponent's layer.
        atk.transform.localPosition = new Vector3(25, 25, 0);
        atk.AddComponent<BoxCollider2D>().size = new Vector2(40, 40);
        atk.AddComponent<CheckAtkCollider>().opMask = 1 << opLayer;
        atk.SetActive(false);

        // The hitbox is the only child placed on the fighter's own layer. Its 30 by 60 box is
        // offset 30 up, so it spans y 0 to 60 above the body's origin.
        GameObject hitbox = Child(body, "HITBOX");
        hitbox.layer = ownLayer;
        BoxCollider2D box = hitbox.AddComponent<BoxCollider2D>();
        box.size = new Vector2(30, 60);
        box.offset = new Vector2(0, 30);
        hitbox.AddComponent<HitboxArea>();
        Prefab(root, path);
    }
}
