/*
 * Drives the arcade selection screen. The first Setup builds one CharacterItem for each fighter
 * record not marked coming soon. Every Setup refreshes the currency label and re-checks which
 * entries are unlocked and clickable. WalkedIn restores the last chosen fighter and resets the
 * stage to the first map. OnChangeStage, OnFight and OnBack are button handlers. The chosen
 * fighter and map are pushed into GameManager and the save data as the player changes them, so
 * OnFight only copies the fighter and starts play.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using Spine.Unity;

public class ArcadeView : View
{
    #region unity_inspector
    /// <summary>
    /// Shows the player's zeni balance, rewritten on each Setup.
    /// </summary>
    public Text LBL_ZENIE;

    public Transform fighterListContent;
    public GameObject characterItem;
    #endregion

    /// <summary>
    /// Built once; the pooled view object keeps it between visits, so later Setups only rewire the
    /// existing items.
    /// </summary>
    List<CharacterItem> fighterList = null;
    /// <summary>
    /// Index of the highlighted fighter; OnChooseFighter clears this entry's highlight before
    /// moving it to the new choice.
    /// </summary>
    int currentIndex = 0;
    int currentMap = 0;

    public SkeletonGraphic charImage;
    public Text stageName;

    #region unity_callback
    #endregion unity_callback

    #region view_implement

    public override void Setup(ViewParams viewParams)
    {
        LBL_ZENIE.text = SingletonMono<DataManager>.I.zeni.ToString();

        // Skipped on later visits so the items are not instantiated a second time.
        if (fighterList == null)
        {
            InitFighterList();
            
        }
        CheckUnlockData();
    }

    public override void WalkedIn()
    {
        SingletonMono<AudioManager>.I.PlayMusic(MusicIndex.ARCADE);
		SingletonMono<GameManager>.I.map = 0;
		currentMap = 0;
		stageName.text = ConfigDataManager.configBattleMap.records[0].name;
        OnChooseFighter(SingletonMono<DataManager>.I.saveData.lastHeroChoose);

        SingletonMono<GlobalGUI>.I.loadUIView.EndLoadView(null);


    }

    private void InitFighterList()
    {
        fighterList = new List<CharacterItem>();
        var list = ConfigDataManager.configFighter.records;
        int count = list.Count;
        for (int i = 0; i < count; i++)
        {
            // Coming-soon records get no item, so the list can be shorter than the config records.
            if (ConfigDataManager.configFighter.records[i].price_type == CurrencyType.COMMING_SOON) continue;
            var gob = Instantiate(characterItem);
            gob.transform.SetParent(fighterListContent);
            // Scale is reset after reparenting under the layout content so the item keeps its
            // prefab size.
            gob.transform.localScale = Vector3.one;
            fighterList.Add(gob.GetComponent<CharacterItem>());
        }
    }

    private void CheckUnlockData()
    {
        for (int i = 0; i < fighterList.Count; i++)
        {
            // Copy of i for the lambda: a for loop shares one i, so capturing it directly would
            // make every button use the final count.
            int fighterIndex = i;
            CharacterItem cha = fighterList[i];
            // Old listeners are dropped because this runs on every Setup and would otherwise stack
            // duplicate handlers.
            cha.BTN_CHOOSE.onClick.RemoveAllListeners();
            cha.SetChoosed(false);
            // Items past the end of the config records are shown blacked out, greyscale and
            // non-interactable.
            if (ConfigDataManager.configFighter.records.Count <= i)
            {
                cha.IMG_AVATAR.color = Color.black;
                cha.IMG_BG.material = SingletonMono<GlobalGUI>.I.GrayscaleMaterial;
                cha.BTN_CHOOSE.interactable = false;
            }
            else
            {
                // Locked fighters show their image in the locked state and get no click handler.
                if (SingletonMono<DataManager>.I.IsUnlockCharacter(ConfigDataManager.configFighter.records[i].name))
                {
                    cha.ShowData(ConfigDataManager.configFighter.records[i].image, true);
                    cha.BTN_CHOOSE.onClick.AddListener(() => 
                    {
                        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CHOOSE);
                        OnChooseFighter(fighterIndex);
                    });
                }
                else
                {
                    cha.ShowData(ConfigDataManager.configFighter.records[i].image, false);
                }
            }
        }
    }

    /// <summary>
    /// Applies the chosen record's Spine skin to the preview, moves the highlight and stores the
    /// index in save data without writing it to disk.
    /// </summary>
    private void OnChooseFighter(int chooseIndex)
    {
        var data = ConfigDataManager.configFighter.records[chooseIndex];
        charImage.Skeleton.SetSkin(data.skin_name);
        // Resets the slots so the attachments from the previous skin are replaced by the new
        // skin's.
        charImage.Skeleton.SetSlotsToSetupPose();

        fighterList[currentIndex].SetChoosed(false);
        fighterList[chooseIndex].SetChoosed(true);
        currentIndex = chooseIndex;
        SingletonMono<DataManager>.I.saveData.lastHeroChoose = chooseIndex;
    }

    /// <summary>
    /// Cycles to the next map with wraparound: with 3 maps, 2 becomes 3, which is not below the
    /// count, so it returns to 0.
    /// </summary>
    public void OnChangeStage()
    {
        currentMap++;
        if (currentMap >= ConfigDataManager.configBattleMap.records.Count)
        {
            currentMap = 0;
        }

		SingletonMono<GameManager>.I.map = currentMap;
		var map = ConfigDataManager.configBattleMap.records[currentMap];
		stageName.text = map.name;

        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
    }

	public void OnFight()
	{
		SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
		// currentIndex is the config record index last passed to OnChooseFighter.
		SingletonMono<GameManager>.I.player = currentIndex;

		SingletonMono<GameManager>.I.OnPlay();
	}

    public void OnBack()
    {
		MenuView.instance.loadInterAd30();
		SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.BACK);
        // The view switch is passed as the callback of the loading overlay rather than run
        // immediately.
        SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(() =>
        {
            ViewManager.SwitchView(ViewIndex.SelectModeView);
        });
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

    #endregion view_implement

    #region methods
    #endregion methods
}
