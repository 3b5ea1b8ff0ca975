/// <summary>
/// Help view; closing plays the back sound, then returns to the previous view.
/// </summary>
public class HelpView : View
{
    public void OnClose()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.BACK);
        ViewManager.SwitchPrevious();
    }
}
