/*
 * Pause menu: on entry it tells InGameManager to pause and sets Time.timeScale to 0. Resume and
 * Exit both set the time scale back to 1 before leaving. Help switches views while game time is
 * still frozen.
 */
using UnityEngine;



public class PauseView : View
{
  

    public override bool PreWalkIn()
    {
        SingletonMono<InGameManager>.I.OnPause();
        Time.timeScale = 0;
        Debug.Log("dev--PauseView--PreWalkIn暂停了");

        return base.PreWalkIn();
    }

    public void OnHelp()
    {
        ViewManager.SwitchView(ViewIndex.HelpView);
    }

    public void OnExit()
    {
        Time.timeScale = 1;
        Debug.Log("dev--PauseView--OnExit暂停了关闭了");
        SingletonMono<GameManager>.I.ClearToMenu();
        // The main-menu background is shown only in the callback, after the return to the empty
        // view has finished.
        ViewManager.BackEmptyWithView(ViewIndex.EmptyView, null, () => {
            SingletonMono<GlobalGUI>.I.loadMainMenu.ShowBackground(SceneIndex.MainScene);
        });
    }

    public void OnResume()
    {
        Time.timeScale = 1;
        Debug.Log("dev--PauseView--OnResume暂停了关闭了");
        SingletonMono<InGameManager>.I.OnResume();
        ViewManager.BackEmptyWithView(ViewIndex.EmptyView);
    }
}
