/*
 * Pre-fight screen. Setup skins the two Spine portraits from the fighter config records for
 * GameManager's player and npc indices. WalkedIn starts the prepare music and a coroutine that
 * slides both portraits in and then hands off to the battle loader, whose callback clears the UI
 * to the empty view.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PrepareFightView : View
{
    public Spine.Unity.SkeletonGraphic p1Image;
    public Spine.Unity.SkeletonGraphic p2Image;

    public override void Setup(ViewParams viewParams)
    {
        base.Setup(viewParams);

        var playerFighter = ConfigDataManager.configFighter.records[SingletonMono<GameManager>.I.player];
        p1Image.Skeleton.SetSkin(playerFighter.skin_name);
        // Slots are reset after SetSkin so that the attachments are drawn from the skin that was
        // just set.
        p1Image.Skeleton.SetSlotsToSetupPose();

        var npcFighter = ConfigDataManager.configFighter.records[SingletonMono<GameManager>.I.npc];
        p2Image.Skeleton.SetSkin(npcFighter.skin_name);
        p2Image.Skeleton.SetSlotsToSetupPose();
    }

    public override void WalkedIn()
    {
        base.WalkedIn();
        SingletonMono<AudioManager>.I.PlayMusic(MusicIndex.PREPARE);
        StartCoroutine(Effect());
    }

    public override bool PreWalkIn()
    {
        SingletonMono<UI2DManager>.I.ShowUI(UI2DManager.UI2D.ARCADE);
        return base.PreWalkIn();
    }

    public override void WalkedOut()
    {
        SingletonMono<AudioManager>.I.StopMusic();
    }

    /// <summary>
    /// The player portrait tweens to x=250 at once and the opponent to x=-250 0.5 s later, each
    /// over 1 s with OutBack easing. Battle entry fires 3 s after the second tween starts, which is
    /// 3.5 s after WalkedIn.
    /// </summary>
    private IEnumerator Effect()
    {
        p1Image.GetComponent<RectTransform>().DOAnchorPosX(250, 1f).SetEase(Ease.OutBack);
        yield return new WaitForSeconds(0.5f);
        p2Image.GetComponent<RectTransform>().DOAnchorPosX(-250, 1f).SetEase(Ease.OutBack);
        yield return new WaitForSeconds(3f);
        EnterBattle();
    }

    private void EnterBattle()
    {
        SingletonMono<GlobalGUI>.I.loadBattle.EnterBattle(()=> {
            ViewManager.SwitchView(ViewIndex.EmptyView);
        });
    }
}
