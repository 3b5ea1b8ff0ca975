/*
 * A weighted spin-the-wheel reward screen. TryGenerateRewards builds a static eight-slot table
 * once, putting a fighter slot first while one named fighter is still locked, and Setup paints the
 * wheel segments from it in table order. The spin handlers charge the cost (free after a cooldown,
 * else 30 zeni, or 10 diamonds), set mIsSpinning and call RequestSpin. RequestSpin rolls a slot
 * and tweens RotateObject to it; on completion GetCasinoReward pays out, shows a dialog and clears
 * the flag. A coroutine ticks the free-spin cooldown, measured from saveData.lastFreeCasino, once
 * per second.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

using Constants;
using DG.Tweening;

public class CasinoView : View
{
    /// <summary>
    /// One weighted slot of the wheel: what it grants, how much, and its share of TotalChance.
    /// </summary>
    private class CasinoRewardConfig
    {
        public CasinoRewardType type;
        public int amount;
        /// <summary>
        /// Weight out of TotalChance, so the slot's probability is chance / 100000; for example 100
        /// means 0.1%.
        /// </summary>
        public int chance;
        public CasinoRewardConfig(CasinoRewardType _type, int _amount, int _chance)
        {
            this.type = _type;
            this.amount = _amount;
            this.chance = _chance;
        }
    }
    enum SpinType
    {
        FreeSpin = 0,
        DiamondSpin = 1,
        VideoSpin = 2,
        ZenniSpin = 3,
    }

    /// <summary>
    /// Indexed by the integer value of CasinoRewardType in Setup, so its order must follow that
    /// enum.
    /// </summary>
    public Sprite[] RewardImageSprites;

    public Text zenie;
    public Text diamond;

    public GameObject RotateObject;
    /// <summary>
    /// RewardImages and RewardTexts hold one entry per wheel segment in table order: index i shows
    /// sConfigReward[i], and RequestSpin treats each segment as 45 degrees.
    /// </summary>
    public Image[] RewardImages;
    public Text[] RewardTexts;

    public Button FreeButton, BuyButton, AdsButton;

    public Text FreeText, FreeCooldownText;
    public Text ZeniText, BuyText, AdsText;

    /// <summary>
    /// Diamond cost of a bought spin; both tables also use it as the amount of one zeni slot.
    /// </summary>
    const int SpinPrice = 10;
    /// <summary>
    /// Every reward table's chances must add up to this total so the weighted walk in RequestSpin
    /// stops inside the table.
    /// </summary>
    const int TotalChance = 100000;
    
    /// <summary>
    /// Static, so the table is built once and shared by all instances until a fighter win clears
    /// it.
    /// </summary>
    private static CasinoRewardConfig[] sConfigReward = null;
    /// <summary>
    /// Index into the fighter config records of the fighter offered on the wheel, or -1 when none
    /// is offered.
    /// </summary>
    private int mHeroReward = -1;
    /// <summary>
    /// Set when a spin starts and cleared only in GetCasinoReward, so new spins are refused while
    /// the wheel turns.
    /// </summary>
    private bool mIsSpinning = false;

    private void OnEnable()
    {
        // Runs before anything reads the table; it does nothing if the table exists or the fighter
        // config is not loaded yet.
        TryGenerateRewards();
        SingletonMono<AdsManager>.I.RegisterAdsAvailableCallback(OnAdsAvailable);

        // If 15 minutes have passed since the last free spin, the free label shows at once;
        // otherwise the countdown coroutine switches the labels and ticks until the cooldown ends.
        if (SingletonMono<DataManager>.I.saveData != null
            && (DateTimeHelper.GetTimeNow() - SingletonMono<DataManager>.I.saveData.lastFreeCasino).TotalSeconds >= 15 * 60)
        {
            FreeText.gameObject.SetActive(true);
            FreeCooldownText.gameObject.SetActive(false);
            ZeniText.gameObject.SetActive(false);
        }
        else
        {
            StartCoroutine(CasinoCountdown());
        }
    }

    private void OnDisable()
    {
        // Pairs with the registration in OnEnable, so the callback is held only while the view is
        // enabled.
        SingletonMono<AdsManager>.I.UnRegisterAdsAvailableCallback(OnAdsAvailable);
    }
    private void TryGenerateRewards()
    {
        // Returning early when the table already exists means repeated enables keep the same
        // table.
        if (sConfigReward != null || ConfigDataManager.configFighter == null) return;
        List<ConfigFighterRecord> fighters = ConfigDataManager.configFighter.records;
        int fightersCount = fighters.Count;
        // Scans from the last record down and takes the first record that has the named fighter's
        // name and is still locked; mHeroReward keeps its index for GetCasinoReward.
        for (int i = fightersCount - 1; i >= 0; --i)
        {
            if (!SingletonMono<DataManager>.I.IsUnlockCharacter(fighters[i].name) && fighters[i].name == "Ultra Instinct Goku")
            {
                mHeroReward = i;
        // Fighter table: slot 0 is the fighter at 100 of 100000 (0.1%), and the running ranges
        // show the chances sum to exactly TotalChance.
        sConfigReward = new CasinoRewardConfig[] {	// 0 - 100000
	                new CasinoRewardConfig(CasinoRewardType.FIGHTER, 1, 100),       // 000 -> 100
                    new CasinoRewardConfig(CasinoRewardType.ZENIE, 30, 7800),      // 100 -> 7900
                    new CasinoRewardConfig(CasinoRewardType.DIAMOND, 25, 3000),     // 7900 -> 10900


                    new CasinoRewardConfig(CasinoRewardType.ZENIE, 20, 15000),     // 10900 -> 25900
                    new CasinoRewardConfig(CasinoRewardType.DIAMOND, 50, 1200),    // 25900 -> 27100
                    new CasinoRewardConfig(CasinoRewardType.ZENIE, SpinPrice, 61200),     // 27100 -> 88300
                    new CasinoRewardConfig(CasinoRewardType.DIAMOND, 5, 10000),    // 88300 -> 98300
                    new CasinoRewardConfig(CasinoRewardType.ZENIE, 100, 1700),     // 98300 -> 100000
                };
                break;
            }
        }
        
        // Fallback when no locked match was found: eight currency-only slots, also summing to
        // 100000.
        if (sConfigReward == null)
        {
            sConfigReward = new CasinoRewardConfig[] {	// 0 - 100000
                
                new CasinoRewardConfig(CasinoRewardType.DIAMOND, 5, 10000),    // 0 -> 10000
                new CasinoRewardConfig(CasinoRewardType.ZENIE, SpinPrice, 50000),     // 10000 -> 60000
                new CasinoRewardConfig(CasinoRewardType.DIAMOND, 100, 100),    // 60000 -> 60100
                new CasinoRewardConfig(CasinoRewardType.ZENIE, 20, 26200),     // 60100 -> 86300
                new CasinoRewardConfig(CasinoRewardType.DIAMOND, 50, 1200),    // 86300 -> 87500
                new CasinoRewardConfig(CasinoRewardType.ZENIE, 30, 7800),      // 87500 -> 95300
                new CasinoRewardConfig(CasinoRewardType.DIAMOND, 25, 3000),     // 95300 -> 98300
                new CasinoRewardConfig(CasinoRewardType.ZENIE, 100, 1700),     // 98300 -> 100000
            };
        }
    }

    /// <summary>
    /// Needs sConfigReward to be built already. It paints each table slot into the matching
    /// RewardImages and RewardTexts entries, so both arrays need at least as many entries as the
    /// table.
    /// </summary>
    public override void Setup(ViewParams viewParams)
    {
        for (int i = 0; i < sConfigReward.Length; i++)
        {
            // A fighter slot shows a fixed avatar from Resources, larger and lower than the
            // currency icons, with no amount text.
            if (sConfigReward[i].type == CasinoRewardType.FIGHTER)
            {
                RewardImages[i].sprite = Resources.Load<Sprite>(string.Format("UI/MenuAvatar/{0}", "SSj7"));
                RewardImages[i].rectTransform.anchoredPosition = new Vector2(0, -50);
                RewardImages[i].rectTransform.sizeDelta = new Vector2(80, 80);
                RewardTexts[i].text = string.Empty;
            }
            else
            {
                RewardImages[i].sprite = RewardImageSprites[(int)sConfigReward[i].type];
                RewardImages[i].rectTransform.anchoredPosition = new Vector2(0, -40);
                RewardImages[i].rectTransform.sizeDelta = new Vector2(60, 60);
                RewardTexts[i].text = sConfigReward[i].amount.ToString();
            }
            // Only diamond icons keep their aspect ratio; other sprites stretch to the size set
            // above.
            RewardImages[i].preserveAspect = (sConfigReward[i].type == CasinoRewardType.DIAMOND);
        }
        BuyText.text = "x" + SpinPrice;
        UpdateUI();
    }

    private void UpdateUI()
    {
        zenie.text = SingletonMono<DataManager>.I.zeni.ToString();
        diamond.text = SingletonMono<DataManager>.I.diamond.ToString();
        // The buy and ads buttons are hidden on every refresh; the free button is only disabled
        // while spinning.
        BuyButton.gameObject.SetActive(false);
        AdsButton.gameObject.SetActive(false);
        FreeButton.interactable = !mIsSpinning;
    }

    private IEnumerator CasinoCountdown()
    {
        FreeText.gameObject.SetActive(false);
        FreeCooldownText.gameObject.SetActive(true);
        ZeniText.gameObject.SetActive(true);
        // Waits for save data, because the cooldown is measured from saveData.lastFreeCasino.
        yield return new WaitUntil(() => SingletonMono<DataManager>.I.saveData != null);
        double remainTime;
        do
        {
            // Remaining seconds, recomputed from the clock on each tick rather than decremented,
            // so stalled frames do not skew it.
            remainTime = GameConfig.CASINO_TIME_COOLDOWN - (DateTimeHelper.GetTimeNow() - SingletonMono<DataManager>.I.saveData.lastFreeCasino).TotalSeconds;
            FreeCooldownText.text = string.Format("Free on {0}", TimeToString((int)remainTime));
            yield return new WaitForSeconds(1f);
        }
        while (remainTime >= 0);
        yield return null;
        FreeText.gameObject.SetActive(true);
        FreeCooldownText.gameObject.SetActive(false);
        ZeniText.gameObject.SetActive(false);
        UpdateUI();
    }

    /// <summary>
    /// Formats whole seconds as HH:MM:SS; for example 3725 gives hours 1, minutes 2 and seconds 5,
    /// shown as 01:02:05.
    /// </summary>
    private string TimeToString(int time)
    {
        int seconds = time % 60;
        int minutes = (time / 60) % 60;
        int hours = time / 3600;
        return string.Format("{0:D2}:{1:D2}:{2:D2}", hours, minutes, seconds);
    }

    /// <summary>
    /// Spin handler with three outcomes: a free spin when the cooldown has elapsed, otherwise a
    /// spin costing 30 zeni, otherwise a native Android toast.
    /// </summary>
    public void FreeSpin()
    {
        if (mIsSpinning)
        {
            Debug.Log("七龙珠   1111111111111");
            return;
        }

        // Cooldown elapsed: start the spin, stamp the free-spin time, restart the countdown and
        // save, so the next free spin waits a full cooldown.
        if (GameConfig.CASINO_TIME_COOLDOWN - (DateTimeHelper.GetTimeNow() - SingletonMono<DataManager>.I.saveData.lastFreeCasino).TotalSeconds <= 0) {
            MenuView.instance.loadInterAd50();
            Debug.Log("七龙珠   33333333333333333");
            mIsSpinning = true;
            RequestSpin(SpinType.FreeSpin);
            UpdateUI();
            SingletonMono<DataManager>.I.saveData.lastFreeCasino = DateTimeHelper.GetTimeNow();
            StartCoroutine(CasinoCountdown());
            SingletonMono<DataManager>.I.SaveGameData();
        }
        else
        {
            // Charges 30 zeni before spinning and saves at once, so the cost is stored before the
            // reward arrives.
            if (SingletonMono<DataManager>.I.zeni >=30)
            {
                
                MenuView.instance.loadInterAd50();
                SingletonMono<DataManager>.I.SpendZeni(30);
                mIsSpinning = true;
                RequestSpin(SpinType.ZenniSpin);
                UpdateUI();
                SingletonMono<DataManager>.I.SaveGameData();

            }
            else if (SingletonMono<DataManager>.I.zeni < 30) {
              // Reaches the Android activity through JNI and shows a short toast; Android toasts
              // are shown from the UI thread, hence runOnUiThread.
              AndroidJavaObject currentActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
              AndroidJavaClass Toast = new AndroidJavaClass("android.widget.Toast");
              AndroidJavaObject context = currentActivity.Call<AndroidJavaObject>("getApplicationContext");

              currentActivity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
              {
                AndroidJavaObject text = new AndroidJavaObject("java.lang.String", "请在倒计时完成后再试");
                  Toast.CallStatic<AndroidJavaObject>("makeText",context, text, Toast.GetStatic<int>("LENGTH_SHORT")).Call("show");
              }));


            }
        }
    }

    public void BuySpin()
    {
        if (mIsSpinning) return;

        // Not enough diamonds: a message is shown and mIsSpinning is left unchanged.
        if (SingletonMono<DataManager>.I.diamond < SpinPrice)
        {
            MessageDialogParams param = new MessageDialogParams();
            param.msg = "You don't have enough resources to spin!!";
            DialogManager.Show(DialogIndex.MessageDialog, param);
        }
        else
        {
            // Lock, charge, then spin; the reward comes later, when the tween completes.
            mIsSpinning = true;
            SingletonMono<DataManager>.I.SpendDiamond(SpinPrice);
            RequestSpin(SpinType.DiamondSpin);
            UpdateUI();
        }
    }

    public void AdsSpin()
    {
    }

    private void OnAdsAvailable(bool result)
    {

    }

    private void OnAdsEnd(AdsManager.AdsVideoEndError error)
    {

    }

    /// <summary>
    /// Picks a slot by weighted roll and tweens the wheel to it; the reward is granted only when
    /// the tween completes.
    /// </summary>
    private void RequestSpin(SpinType spinType)
    {
        int rewardId = 0;
        // The integer overload of Random.Range excludes the maximum, so the roll is 0 to 99999.
        int random = UnityEngine.Random.Range(0, TotalChance);
        // Walks the table, subtracting each weight until the roll falls inside one. With the
        // fallback table, roll 10500 passes slot 0 (10000) and leaves 500; that is under 50000, so
        // slot 1 (10 zeni) wins.
        for (rewardId = 0; rewardId < sConfigReward.Length; rewardId++)
        {
            if (random < sConfigReward[rewardId].chance)
                break;
            random -= sConfigReward[rewardId].chance;
        }

        // Each slot is 45 degrees; extraRotation (-10 to 9) jitters within the slot and loop (12
        // to 17) adds full turns. For slot 1 with jitter 0 and 12 loops: -(-45 + 4320) = -4275
        // degrees.
        float rotationTo = -rewardId * 45;
        float extraRotation = UnityEngine.Random.Range(-10, 10);
        int loop = UnityEngine.Random.Range(12, 18);
        float endRotate = -(rotationTo + extraRotation + 360 * loop);
        float duration = 5.5f;

        // One of these ease-out curves is picked for each spin, so the deceleration varies.
        var eases = new Ease[] { Ease.OutSine, Ease.OutQuad, Ease.OutCubic, Ease.OutQuart, Ease.OutQuint, Ease.OutExpo, Ease.OutCirc };
        Quaternion currentRotate = RotateObject.transform.rotation;
        DOTween.To(() => RotateObject.transform.rotation,
                   x => RotateObject.transform.rotation = x,
                   new Vector3(currentRotate.x, currentRotate.y, endRotate), duration)
                                .SetEase(eases[UnityEngine.Random.Range(0, eases.Length)])
                            .OnComplete(() =>
                            {
                                // rewardId is declared outside the for loop, so the callback reads
                                // the slot the walk stopped on.
                                StartCoroutine(CRGetReward(sConfigReward[rewardId].type, sConfigReward[rewardId].amount));
                            });

        // The daily mission counts the spin when it starts, not when the reward is paid.
        SingletonMono<DataManager>.I.UpdateDailyMission(DailyTask.USE_CASINO, 1);
    }

    /// <summary>
    /// Coroutine wrapper that pays the reward immediately and ends.
    /// </summary>
    IEnumerator CRGetReward(CasinoRewardType type, int amount)
    {
        GetCasinoReward(type, amount);
        yield break;
    }

    /// <summary>
    /// Grants the reward and shows a message, then clears mIsSpinning so spins are allowed again.
    /// </summary>
    public void GetCasinoReward(CasinoRewardType type, int amount)
    {
        MessageDialogParams param = new MessageDialogParams();
        if (type == CasinoRewardType.ZENIE)
        {
            SingletonMono<DataManager>.I.AddZeni(amount);
            param.msg = string.Format("恭喜!你得到了 {0} 宝珠!!", amount);
        }
        else if (type == CasinoRewardType.DIAMOND)
        {
            SingletonMono<DataManager>.I.AddDiamond(amount);
            param.msg = string.Format("恭喜!你得到了 {0} 钻石!!", amount);
        }
        else if (type == CasinoRewardType.FIGHTER)
        {
            // Unlocks the fighter at zero cost, then clears and rebuilds the table. The fighter is
            // now unlocked, so the rebuild gives the fallback table, and Setup repaints the wheel.
            SingletonMono<DataManager>.I.UnlockNewCharacter(CurrencyType.ZENIE, 0, ConfigDataManager.configFighter.records[mHeroReward].name);
            param.msg = string.Format("恭喜!你解锁了 {0} 英雄!!", ConfigDataManager.configFighter.records[mHeroReward].name);
            mHeroReward = -1;
            sConfigReward = null;
            TryGenerateRewards();
            Setup(null);
        }

        DialogManager.Show(DialogIndex.MessageDialog, param);
        
        mIsSpinning = false;
        UpdateUI();
    }

    /// <summary>
    /// Shows the shop 2D UI before the base walk-in runs.
    /// </summary>
    public override bool PreWalkIn()
    {
        SingletonMono<UI2DManager>.I.ShowUI(UI2DManager.UI2D.SHOP);
        return base.PreWalkIn();
    }

    public override void WalkedIn()
    {
        SingletonMono<AudioManager>.I.PlayMusic(MusicIndex.ARCADE);
        SingletonMono<GlobalGUI>.I.loadUIView.EndLoadView(null);
    }

    public override void WalkedOut()
    {
        SingletonMono<AudioManager>.I.StopMusic();
    }

    /// <summary>
    /// Loads an ad and plays the back sound, then returns to the menu view in the loading
    /// transition's callback.
    /// </summary>
    public void OnBack()
    {
        MenuView.instance.loadInterAd30();
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.BACK);
        SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(delegate()
        {
            ViewManager.BackEmptyWithView(ViewIndex.MenuView);
        });
    }
}
