/*
 * Shows the image of the fighter at GameManager.npc, loaded from Resources under UI/Intro, and
 * returns to the arcade view when OK is pressed.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using DG.Tweening;

public class UnlockFighterView : View
{
    public Image newFighterImage;

    #region VIEW
    public override void Setup(ViewParams viewParams)
    {
        base.Setup(viewParams);
        // npc is used as an index into the fighter config records.
        ConfigFighterRecord fighterData = ConfigDataManager.configFighter.records[SingletonMono<GameManager>.I.npc];
        newFighterImage.sprite = Resources.Load<Sprite>(string.Format("UI/Intro/{0}", fighterData.image));
    }

    public void OnOK()
    {
        ViewManager.SwitchView(ViewIndex.ArcadeView);
    }

    public override bool PreWalkIn()
    {
        SingletonMono<UI2DManager>.I.ShowUI(UI2DManager.UI2D.ARCADE);
        return base.PreWalkIn();
    }
    #endregion
}
