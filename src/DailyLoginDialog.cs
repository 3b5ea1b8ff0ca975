/*
 * Adds 15 zeni through DataManager each time the dialog is set up; OK only closes it.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyLoginDialog : BaseDialog
{
    public override void Setup(DialogParams dialogParams)
    {
        SingletonMono<DataManager>.I.AddZeni(15);
    }

    public void OnOK()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        DialogManager.Hide();
    }
}
