/*
 * The battle overlay: the two fighters' hubs, the pause (menu) and push buttons, and the READY,
 * FIGHT, KO, WIN, LOSE and NEW ENEMY effects with their sounds. ActEndFight waits until the dead
 * fighter has landed (startShowDeadOne), shows the result and then switches to RewardView.
 * ActShowNewEnemy brings on the next survival enemy the same way.
 */
using System.Collections;
using UnityEngine;

public class InGameGUI : SingletonMono<InGameGUI>
{
    public Hub p1Hub;
    public Hub p2Hub;
    public GameObject menuBtn;
    public GameObject pushBtn;
    public GameObject readyFX;
    public GameObject fightFX;
    public GameObject koFX;
    public GameObject winFX;
    public GameObject loseFX;
    public GameObject newEnemyFX;

    /// <summary>
    /// WaitDeadOne waits on this flag. ExcuteReadyFX and ShowNewEnemy clear it, so each death is
    /// waited for anew.
    /// </summary>
    [HideInInspector] public bool startShowDeadOne;
    /// <summary>
    /// Set by ActEndFight so OnPause stops opening the pause view once the result sequence has
    /// begun.
    /// </summary>
    private bool isEndFight;

    void Awake()
    {
        // Buttons and effects start hidden. The hubs stay as placed until ExcuteReadyFX or HideAll
        // changes them.
        menuBtn.SetActive(false);
        pushBtn.SetActive(false);
        HideFX();
    }

    public void ExcuteReadyFX()
    {
        isEndFight = false;
        startShowDeadOne = false;
        HideFX();
        p1Hub.gameObject.SetActive(true);
        p2Hub.gameObject.SetActive(true);
        StartCoroutine(ShowFX(readyFX, MenuSoundIndex.READY, 0f, 1.2f));
    }

    public void ExcuteFightFX()
    {
        // READY is hidden at once, even though its 1.2 s coroutine may still be running and will
        // set it inactive again later.
        readyFX.SetActive(false);
        StartCoroutine(ShowFX(fightFX, MenuSoundIndex.FIGHT, 0f, 0.8f));
    }

    public void ExcuteWinFX()
    {
        StartCoroutine(ShowAfterDeadOne(winFX));
    }

    public void ExcuteLoseFX()
    {
        StartCoroutine(ShowAfterDeadOne(loseFX));
    }

    public void ActEndFight(bool isWin)
    {
        isEndFight = true;
        menuBtn.SetActive(false);
        pushBtn.SetActive(false);
        // KO and EndFight run side by side. KO shows for 2 s, while EndFight waits for the landing
        // (at most 4 s), then waits 3 s more. A landing after 1.5 s reaches RewardView about 4.5 s
        // in.
        StartCoroutine(ShowFX(koFX, MenuSoundIndex.KO, 0f, 2f));
        StartCoroutine(EndFight(isWin));
    }

    public void ActShowNewEnemy()
    {
        StartCoroutine(ShowNewEnemy());
    }

    public void HideAll()
    {
        p1Hub.gameObject.SetActive(false);
        p2Hub.gameObject.SetActive(false);
        menuBtn.SetActive(false);
        pushBtn.SetActive(false);
        HideFX();
    }

    // The menu button's handler.
    public void OnPause()
    {
        // Ignored after ActEndFight, so the pause view cannot interrupt the result sequence.
        if (!isEndFight)
            ViewManager.SwitchView(ViewIndex.PauseView);
    }

    private void HideFX()
    {
        readyFX.SetActive(false);
        fightFX.SetActive(false);
        koFX.SetActive(false);
        winFX.SetActive(false);
        loseFX.SetActive(false);
        newEnemyFX.SetActive(false);
    }

    private IEnumerator ShowFX(GameObject fx, MenuSoundIndex sound, float delay, float time)
    {
        yield return new WaitForSeconds(delay);
        fx.SetActive(true);
        SingletonMono<AudioManager>.I.PlaySound(sound);
        yield return new WaitForSeconds(time);
        fx.SetActive(false);
    }

    // Waits until the dead fighter lies on the ground, or 4 seconds at most.
    private WaitUntil WaitDeadOne()
    {
        // The deadline is fixed when this method is called. Time.time is scaled time, so a zero
        // time scale stops the 4 s timeout from running out.
        float end = Time.time + 4f;
        return new WaitUntil(() => startShowDeadOne || Time.time > end);
    }

    private IEnumerator ShowAfterDeadOne(GameObject fx)
    {
        yield return WaitDeadOne();
        // The win or lose effect appears 1 s after the landing and stays on; nothing in this class
        // hides it except HideFX.
        yield return new WaitForSeconds(1f);
        fx.SetActive(true);
    }

    private IEnumerator EndFight(bool isWin)
    {
        yield return WaitDeadOne();
        if (isWin)
            SingletonMono<CameraFxHandle>.I.ShowP2();
        else
            SingletonMono<CameraFxHandle>.I.ShowP1();
        // The 3 s pause counts from the landing, not from the KO effect.
        yield return new WaitForSeconds(3f);
        ViewManager.SwitchView(ViewIndex.RewardView);
    }

    private IEnumerator ShowNewEnemy()
    {
        yield return WaitDeadOne();
        // The flag is cleared right after the wait, so the new enemy's death is waited for again
        // instead of passing straight through.
        startShowDeadOne = false;
        yield return new WaitForSeconds(0.5f);
        newEnemyFX.SetActive(true);
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.READY);
        yield return new WaitForSeconds(1f);
        newEnemyFX.SetActive(false);
        // The next enemy is created only after the 1 s NEW ENEMY effect has finished.
        SingletonMono<InGameManager>.I.CreateNewNpcEnemy();
    }
}
