using UnityEngine;

/// <summary>
/// Asks whether to leave the game: OK calls Application.Quit, which has no effect in the Unity
/// editor, and Cancel closes the dialog.
/// </summary>
public class ExitGameDialog : BaseDialog
{
    public void OnOK()
    {
        Application.Quit();
    }

    public void OnCancel()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        DialogManager.Hide();
    }
}
