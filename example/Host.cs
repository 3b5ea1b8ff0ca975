// Host part: boots the game as the engine's player does, runs one typed command at a time and prints the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using ControlFreak2;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Drives the game from text commands. Boot starts it, Run applies one command and steps time, and
/// Screen prints the state and numbers the clickable buttons.
/// </summary>
public class Host
{
    /// <summary>
    /// Screen refills this list on every call. Click numbers and click names therefore always refer
    /// to the most recently printed screen.
    /// </summary>
    public readonly List<Button> Buttons = new List<Button>();

    public bool Quit => Engine.QuitRequested;

    public static Host Boot()
    {
        // The engine, the global cache and the plain singletons are reset before any scene loads.
        // Scenes.Build must be installed as the scene builder before LoadScene so the Boot scene
        // gets its objects.
        Engine.Reset();
        GlobalData.cache.Clear();
        // The game's plain singletons (Singleton<T>) get fresh state, as in a new process.
        foreach (Type type in typeof(View).Assembly.GetTypes().Where(t => t.BaseType != null && t.BaseType.IsGenericType
            && t.BaseType.GetGenericTypeDefinition() == typeof(Singleton<>)))
        {
            // A fresh instance is created with its parameterless constructor, and each of its
            // instance fields is copied into the live singleton. Existing references to the live
            // object stay valid while their state returns to defaults.
            object live = type.BaseType.GetProperty("I").GetValue(null), fresh = Activator.CreateInstance(type);
            foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                f.SetValue(live, f.GetValue(fresh));
        }
        Engine.SceneBuilder = Scenes.Build;
        Scenes.RegisterPrefabs();
        // Prefabs are registered before the boot scene loads, so anything the Boot objects load by
        // path already exists. Boot then settles for at least 1 s.
        SceneManager.LoadScene(SceneIndex.BootScene);
        Host host = new Host();
        host.Settle(1f);
        return host;
    }

    // Runs one command and returns the screen that follows it.
    public string Run(string line)
    {
        // Splits into at most two pieces, the command and the rest. For example, "hold CHARGE 1
        // KI" becomes "hold" and "CHARGE 1 KI".
        string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return Screen();
        string arg = words.Length > 1 ? words[1].Trim() : "";
        float wait = 0f;
        switch (words[0])
        {
            case "click":
                // By number, or by the button's name.
                int n = int.TryParse(arg, out int number) ? number : Buttons.FindIndex(b => b.name == arg) + 1;
                if (n < 1 || n > Buttons.Count)
                    return "no button " + arg + "\n" + Screen();
                try
                {
                    // The printed numbering starts at 1, hence n - 1.
                    Buttons[n - 1].onClick.Invoke();
                }
                catch (Exception e)
                {
                    // The engine's event system logs an exception thrown by a click handler.
                    Engine.Print("Exception: " + (e.InnerException ?? e).GetType().Name + ": " + (e.InnerException ?? e).Message);
                }
                break;
            case "gui":
                // The screen prints a label's line breaks as spaces; press the drawn label that reads so.
                GUI.Press(GUI.Labels.FirstOrDefault(l => l.Replace("\n", " ") == arg) ?? arg);
                break;
            case "key":
                // Key names are matched without regard to case.
                Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true));
                break;
            case "press":
                // A tap is quick: a few frames pass, so taps typed one after another can beat a clash.
                CF2Input.PressButton(arg.ToUpperInvariant());
                wait = 2 * Engine.FrameTime;
                break;
            case "hold":
                // The argument is button, seconds, then an optional second button. For "CHARGE 1
                // KI": CHARGE is held for 1 s, KI is tapped and one frame passes, and only then is
                // CHARGE released, so the tap lands while CHARGE is still down.
                string[] hold = arg.Split(' ');
                CF2Input.SetButton(hold[0].ToUpperInvariant(), true);
                Steps(float.Parse(hold[1], CultureInfo.InvariantCulture));
                if (hold.Length > 2) // a second button tapped at the end of the hold: "hold CHARGE 1 KI"
                {
                    CF2Input.PressButton(hold[2].ToUpperInvariant());
                    Engine.Step(Engine.FrameTime);
                }
                CF2Input.SetButton(hold[0].ToUpperInvariant(), false);
                break;
            case "axis":
                string[] axis = arg.Split(' ');
                // The value is parsed with the invariant culture, so "0.5" reads the same on any
                // locale.
                CF2Input.SetAxis(axis[0], float.Parse(axis[1], CultureInfo.InvariantCulture));
                break;
            case "type":
                // Text goes into the last InputField found. If no field exists, the command only
                // settles time.
                InputField field = UnityEngine.Object.FindObjectsOfType<InputField>().LastOrDefault();
                if (field != null)
                    field.text = arg;
                break;
            case "dialog":
                DialogManager.Show((DialogIndex)Enum.Parse(typeof(DialogIndex), arg, true));
                break;
            case "wait":
                wait = float.Parse(arg, CultureInfo.InvariantCulture);
                break;
            case "quit":
                // Quit returns an empty screen; the Quit flag also stops Steps and Settle early.
                Engine.QuitRequested = true;
                return "";
            default:
                return "unknown command: " + line + "\n" + Screen();
        }
        // A command that set no wait of its own is followed by a settle of at least 0.2 s.
        if (wait > 0)
            Steps(wait);
        else
            Settle(0.2f);
        return Screen();
    }

    void Steps(float seconds)
    {
        // Advances in whole frames until the elapsed time reaches the given seconds, so the last
        // frame may overshoot slightly.
        for (float t = 0; t < seconds && !Quit; t += Engine.FrameTime)
            Engine.Step(Engine.FrameTime);
    }

    // Steps at least the given time, then until tweens and loads are over (at most 5 s more).
    public void Settle(float least)
    {
        Steps(least);
        // Settling needs three quiet frames in a row. Any playing tween or scene load resets the
        // count, and the loop gives up after 150 frames.
        for (int quiet = 0, i = 0; quiet < 3 && i < 150 && !Quit; i++)
        {
            Engine.Step(Engine.FrameTime);
            quiet = DOTween.TotalPlayingTweens() == 0 && !SceneManager.IsLoading ? quiet + 1 : 0;
        }
    }

    /// <summary>
    /// Builds one header line, one line per fighter, then texts and numbered buttons, then GUI
    /// labels. Last come the engine log lines, which are cleared so each one prints once.
    /// </summary>
    public string Screen()
    {
        StringBuilder sb = new StringBuilder();
        string view = SingletonMono<ViewManager>.IsInstanceValid()
            ? string.Join(", ", ViewManager.I.GetComponentsInChildren<View>().Select(v => v.viewID)) : "-";
        List<BaseDialog> dialogs = SingletonMono<DialogManager>.IsInstanceValid()
            ? DialogManager.I.openDialogs.Where(d => d != null).ToList() : new List<BaseDialog>();
        sb.AppendLine(string.Format("== {0} | dialogs: {1} | zeni {2} | diamonds {3}", view,
            dialogs.Count == 0 ? "-" : string.Join(", ", dialogs.Select(d => d.dialogID)),
            DataManager.I.zeni, DataManager.I.diamond)
            + (SingletonMono<AudioManager>.IsInstanceValid() && AudioManager.I.musicSource.isPlaying ? " | music " + AudioManager.I.currentMusic : ""));
        foreach (BaseCharacter fighter in UnityEngine.Object.FindObjectsOfType<BaseCharacter>())
            sb.AppendLine(string.Format("  {0}: HP {1}/{2} KI {3:0}/{4:0} {5}", fighter.name, fighter.HP, fighter.maxHP,
                fighter.KI, fighter.maxKI, fighter.stateID));
        // When a dialog is open, only the topmost one is walked. Buttons behind it are neither
        // listed nor clickable by number.
        List<Transform> scope = dialogs.Count > 0 ? new List<Transform> { dialogs[dialogs.Count - 1].transform }
            : Engine.Roots.Select(g => g.transform).ToList();
        List<string> texts = new List<string>();
        // The button list is cleared just before the walk, so its numbering always matches the
        // screen being built.
        Buttons.Clear();
        foreach (Transform root in scope)
            Walk(root, texts);
        if (texts.Count > 0)
            sb.AppendLine("  texts: " + string.Join(" | ", texts));
        for (int i = 0; i < Buttons.Count; i++)
            sb.Append(string.Format("  [{0}] {1}", i + 1, Buttons[i].name));
        if (Buttons.Count > 0)
            sb.AppendLine();
        if (GUI.Labels.Count > 0)
            sb.AppendLine("  gui: " + string.Join(" | ", GUI.Labels.Select(l => l.Replace("\n", " "))));
        foreach (string log in Engine.Log)
            sb.AppendLine("  > " + log);
        Engine.Log.Clear();
        return sb.ToString();
    }

    /// <summary>
    /// Walks the tree depth-first and skips inactive subtrees. A Text is listed with its parent's
    /// name as a prefix. A button is listed only if it is interactable and has at least one
    /// listener.
    /// </summary>
    void Walk(Transform t, List<string> texts)
    {
        if (!t.gameObject.activeInHierarchy)
            return;
        Text text = t.GetComponent<Text>();
        if (text != null && !string.IsNullOrEmpty(text.text))
            texts.Add((t.parent != null ? t.parent.name + "/" : "") + t.name + ": " + text.text.Replace("\n", " "));
        Button button = t.GetComponent<Button>();
        if (button != null && button.interactable && button.onClick.ListenerCount > 0)
            Buttons.Add(button);
        for (int i = 0; i < t.childCount; i++)
            Walk(t.GetChild(i), texts);
    }
}
