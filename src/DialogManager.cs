// Opens dialogs from the prefabs the scene hands in (matched by their dialogID) as a stack; Hide closes the top one.
using System.Collections.Generic;
using UnityEngine;

public class DialogManager : SingletonMono<DialogManager>
{
    public List<BaseDialog> dialogPrefabs = new List<BaseDialog>();
    public List<BaseDialog> openDialogs = new List<BaseDialog>();

    public static void Show(DialogIndex index, DialogParams dialogParams = null)
    {
        DialogManager manager = I;
        // The first prefab whose dialogID matches is used, and null slots in the list are skipped.
        BaseDialog prefab = manager.dialogPrefabs.Find(d => d != null && d.dialogID == index);
        if (prefab == null)
        {
            Debug.LogError("[DialogManager] Not found " + index);
            return;
        }
        // The copy is parented under the manager and pushed onto the stack. Setup receives the
        // parameters before WalkIn starts.
        BaseDialog dialog = Instantiate(prefab, manager.transform);
        dialog.dialogID = index;
        manager.openDialogs.Add(dialog);
        dialog.Setup(dialogParams);
        dialog.WalkIn();
    }

    public static void Hide()
    {
        List<BaseDialog> open = I.openDialogs;
        // Dialogs destroyed elsewhere leave entries that compare equal to null. They are dropped
        // first so that the top entry is a live dialog; with nothing open, Hide does nothing.
        open.RemoveAll(d => d == null);
        if (open.Count == 0)
            return;
        BaseDialog dialog = open[open.Count - 1];
        open.RemoveAt(open.Count - 1);
        dialog.WalkOut();
        // Destroy takes effect at the end of this frame, after WalkOut has been called.
        Destroy(dialog.gameObject);
    }
}
