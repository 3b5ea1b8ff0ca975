/*
 * Runs the two-player fighter selection, with a grid of fighter cards, two Spine previews and a
 * stage cycler. p1Choose decides which side a pick goes to, so the same OnChooseFighter writes
 * either GameManager.player or GameManager.npc. On entry both sides are preselected from the saved
 * last hero. P1's done button moves selection to P2, and P2's done button starts the match through
 * GameManager.OnPlay. Back from P2 returns to P1 selection, while back from P1 leaves the screen.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using System;
using DG.Tweening;

public class VersusView : View
{
    public Text LBL_ZENIE;
    public Transform fighterListContent;
    public GameObject characterItem;

    /// <summary>
    /// Built once; CheckUnlockData and OnChooseFighter treat position i as config record i.
    /// </summary>
    private List<CharacterItem> fighterList;
    private bool p1Choose = false;              // check if player1 choose
    /// <summary>
    /// The highlighted card, which the next pick clears.
    /// </summary>
    private int currentIndex = 0;               // current choose fighter
    /// <summary>
    /// Selected battle map index, mirrored into GameManager.map.
    /// </summary>
    private int currentMap = 0;                 

    public SkeletonGraphic P1Image;
    public SkeletonGraphic P2Image;

    public Text stageName;

    public GameObject P1DoneBtn;
    public GameObject P2DoneBtn;

    #region VIEW
    public override void Setup(ViewParams viewParams)
    {
        LBL_ZENIE.text = SingletonMono<DataManager>.I.zeni.ToString();
        // Cards are created once, but their unlock state and listeners are rebuilt on every Setup.
        if (fighterList == null)
        {
            InitFighterList();
        }
        CheckUnlockData();

    }

    public override void WalkedIn()
    {
        SingletonMono<AudioManager>.I.PlayMusic(MusicIndex.VERUS);
        ResetData();
        SingletonMono<GlobalGUI>.I.loadUIView.EndLoadView();
    }

    private void ResetData()
    {
        // The stage resets to map 0 on every entry.
        SingletonMono<GameManager>.I.map = 0;
        currentMap = 0;
        stageName.text = ConfigDataManager.configBattleMap.records[0].name;
        p1Choose = false;
        // P2 is filled first, with p1Choose false: fighter 1 if the last hero was 0, otherwise
        // fighter 0, so the two sides start different. P1 then takes the last hero, which leaves
        // the highlight on P1's card. Example: lastHeroChoose 4 gives P2 fighter 0 and P1 fighter
        // 4.
        OnChooseFighter(SingletonMono<DataManager>.I.saveData.lastHeroChoose == 0 ? 1 : 0);
        p1Choose = true;
        OnChooseFighter(SingletonMono<DataManager>.I.saveData.lastHeroChoose);
        P1DoneBtn.SetActive(true);
        P2DoneBtn.SetActive(false);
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
    #endregion

    #region METHOD
    private void InitFighterList()
    {
        fighterList = new List<CharacterItem>();
        List<ConfigFighterRecord> fighterDataList = ConfigDataManager.configFighter.records;
        for (int i = 0, iCount = fighterDataList.Count; i < iCount; i++)
        {
            // Coming-soon fighters get no card.
            if (ConfigDataManager.configFighter.records[i].price_type == CurrencyType.COMMING_SOON)
                continue;
            GameObject go = Instantiate(characterItem);
            go.transform.SetParent(fighterListContent);
            go.transform.localScale = Vector3.one;

            fighterList.Add(go.GetComponent<CharacterItem>());
        }
    }

    private void CheckUnlockData()
    {
        int arrayCount = ConfigDataManager.configFighter.records.Count;
        for (int i = 0, iCount = fighterList.Count; i < iCount; i++)
        {
            int fighterIndex = i;
            CharacterItem item = fighterList[i];
            // Clearing listeners first keeps repeated Setup calls from stacking handlers.
            item.BTN_CHOOSE.onClick.RemoveAllListeners();
            item.SetChoosed(false);

            // A card past the end of the records is drawn black and grey and cannot be clicked.
            if (ConfigDataManager.configFighter.records.Count <= i)
            {
                item.IMG_AVATAR.color = Color.black;
                item.IMG_BG.material = SingletonMono<GlobalGUI>.I.GrayscaleMaterial;
                item.BTN_CHOOSE.interactable = false;
            }
            else if (SingletonMono<DataManager>.I.IsUnlockCharacter(ConfigDataManager.configFighter.records[i].name))
            {
                item.ShowData(ConfigDataManager.configFighter.records[i].image, true);
                // Only unlocked fighters get a click handler, so locked cards are shown but do
                // nothing when clicked.
                item.BTN_CHOOSE.onClick.AddListener(() =>
                {
                    SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CHOOSE);
                    OnChooseFighter(fighterIndex);
                });
            }
            else
            {
                item.ShowData(ConfigDataManager.configFighter.records[i].image, false);
            }
        }
    }

    private void OnChooseFighter(int chooseIndex)
    {
        // chooseIndex serves both as a config record index and as a card index.
        ConfigFighterRecord fighterData = ConfigDataManager.configFighter.records[chooseIndex];
        if (p1Choose)
        {
            SingletonMono<GameManager>.I.player = chooseIndex;
            P1Image.Skeleton.SetSkin(fighterData.skin_name);
            P1Image.Skeleton.SetSlotsToSetupPose();
            // Only P1's pick is stored as the last hero.
            SingletonMono<DataManager>.I.saveData.lastHeroChoose = chooseIndex;
        }
        else
        {
            SingletonMono<GameManager>.I.npc = chooseIndex;
            P2Image.Skeleton.SetSkin(fighterData.skin_name);
            P2Image.Skeleton.SetSlotsToSetupPose();
        }
        // Moves the highlight by clearing the old card before setting the new one, so picking the
        // same card leaves it highlighted.
        fighterList[currentIndex].SetChoosed(false);
        fighterList[chooseIndex].SetChoosed(true);

        currentIndex = chooseIndex;
    }
    #endregion

    #region BTN EVENT
    public void OnP1ChooseDone()
    {
        P1DoneBtn.SetActive(false);
        P2DoneBtn.SetActive(true);
        p1Choose = false;
        // Highlights P2's current pick so the grid shows what P2 is changing.
        OnChooseFighter(SingletonMono<GameManager>.I.npc);
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
    }

    public void OnP2ChooseDone()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        SingletonMono<GameManager>.I.OnPlay();
    }

    public void OnChangeStage()
    {
        currentMap++;
        // Wraps around; with 3 maps the order is 0, 1, 2, then back to 0.
        if (currentMap >= ConfigDataManager.configBattleMap.records.Count)
        {
            currentMap = 0;
        }
        SingletonMono<GameManager>.I.map = currentMap;
        ConfigBattleMapRecord mapRecord = ConfigDataManager.configBattleMap.records[currentMap];
        stageName.text = mapRecord.name;
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
    }

    public void OnBack()
    {
        // Calls MenuView.instance on every back press, before either branch.
        MenuView.instance.loadInterAd30();
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.BACK);
        if (p1Choose)
        {
            SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(() =>
            {
                ViewManager.SwitchView(ViewIndex.SelectModeView);
            });
        }
        else
        {
            // In the P2 phase, back returns to P1 selection and re-highlights P1's fighter without
            // leaving the view.
            P1DoneBtn.SetActive(true);
            P2DoneBtn.SetActive(false);
            p1Choose = true;
            OnChooseFighter(SingletonMono<GameManager>.I.player);
            return;
        }
    }
    #endregion
}
