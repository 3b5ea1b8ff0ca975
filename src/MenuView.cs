#pragma warning disable 0649
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using RalraLia;

#if UNITY_ANDROID
using UnityEngine.Android;
#endif

public class MenuView : View {

    public DailyTaskPanel OBJ_DAILY_TASK_PANEL;
    public GameObject OBJ_DAILY_TASK_NOTE;

    public Text LBL_DAILY_LOGIN_TIME;
    public GameObject OBJ_DAILY_LOGIN_NOTE;

    public Text LBL_CASINO_TIME;
    public GameObject OBJ_CASINO_NOTE;

    public Button BTN_STARTER_PACK;

    public Button BTN_PACK_1;
    public Button BTN_PACK_2;
    public Button BTN_PACK_3;
    public Button BTN_PACK_4;
    public Button BTN_PACK_50;
    public Button BTN_PACK_ALL;
    public Button NOEL_GIFT;
    private bool dailyTaskPanelOpen = false;

    private static bool firstTime = true;
    private int showCounter;

    private static string[] sPromoPackage = new string[]
    {
        "com.dragon.starterpack",
        "com.dragon.fighter_pack.1",
        "com.dragon.fighter_pack.2",
        "com.dragon.fighter_pack.3",
        "com.dragon.fighter_pack.50",
        "com.dragon.fighter_pack.all",
    };

    public bool isDailyRewardOpen = false;
    public static MenuView instance;
    public MenuView()
    {
        instance = this;
    }
    public override void Setup(ViewParams viewParams) {
        onHideAllGameObj();
        Debug.Log("dev--MenuView--Setup：" + gameObject.name);
        Texture2D texture2D;
        texture2D = new Texture2D(210, 150);
        for (int x = 0; x < 210; x++)
        {
            for (int y = 0; y < 150; y++)
            {
                texture2D.SetPixel(x, y, Color.yellow);
            }
        }
        texture2D.Apply();
        if (this.texture2D != null)
            Destroy(this.texture2D);
        this.texture2D = texture2D;
        Singleton<GameDataManager>.I.RegisterSaveData();
        SingletonMono<GiftCodeManager>.I.RegisterSaveData();
        Singleton<NoelGiftManager>.I.RegisterSaveData();
        Singleton<DailyRewardManager>.I.RegisterSaveData();

        Singleton<SaveGameManager>.I.Load(force: true, canCreate: true);
        Singleton<NoelGiftManager>.I.Init();
        Singleton<DailyRewardManager>.I.Init();

        NOEL_GIFT.gameObject.SetActive(false);
        SingletonMono<DataManager>.I.CheckResetNewDay();
        CheckCasino();
        CheckStarterPack();
        bool haveNewTask = OBJ_DAILY_TASK_PANEL.CheckDailyTask();
        OBJ_DAILY_TASK_NOTE.SetActive(haveNewTask);
        dailyTaskPanelOpen = false;
        if (SingletonMono<GameManager>.I.HavePlayGame)
        {


            if (showCounter == 0 && Singleton<DailyRewardManager>.I.IsFirstTime())
            {
                isDailyRewardOpen = true;
                Singleton<DailyRewardManager>.I.OpenDailyRewardPopup();
            }
            else
            {
                isDailyRewardOpen = false;
            }

            showCounter++;
        }

        firstTime = false;
        SingletonMono<DataManager>.I.AddZeni(30);
        Refresh();
    }


    public override void Refresh() {
        base.Refresh();

        CheckIAP[] checkIAPs = GetComponentsInChildren<CheckIAP>(true);
        foreach (CheckIAP checkIAP in checkIAPs) {
            checkIAP.enabled = true;
        }
    }

    private IEnumerator CRShowPromoDialog(string promoPack) {
        yield break;
    }

    private IEnumerator CRShowStarterPack() {
        yield return new WaitForSeconds(1f);
        BuyStarterPackDialogParams param = new BuyStarterPackDialogParams();
        DialogManager.Show(DialogIndex.BuyStarterPackDialog, param);
    }

    private IEnumerator CRShowComboPack1() {
        yield return new WaitForSeconds(1f);
        DialogManager.Show(DialogIndex.BuyComboPack1Dialog, null);
    }

    private IEnumerator CRShowComboPack2() {
        yield return new WaitForSeconds(1f);
        DialogManager.Show(DialogIndex.BuyComboPack2Dialog, null);
    }

    public override bool PreWalkIn() {
        SingletonMono<UI2DManager>.I.ShowUI(UI2DManager.UI2D.MENU);
        return base.PreWalkIn();
    }

    public override void WalkedIn() {
        SingletonMono<AudioManager>.I.PlayMusic(MusicIndex.MAIN);
        SingletonMono<GlobalGUI>.I.loadUIView.EndLoadView(delegate ()
        {
        });
    }

    public override void WalkedOut() {
        SingletonMono<AudioManager>.I.StopMusic();
        StopCoroutine("DailyLoginCountdown");
    }

    public void OnStartGame() {
        instance.loadInterAd30();
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(delegate ()
        { ViewManager.SwitchView(ViewIndex.SelectModeView); });
    }

    public void OnShop() {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(delegate ()
        { ViewManager.SwitchView(ViewIndex.ShopView); });
    }

    public void OnHowToPlay() {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(delegate ()
        { ViewManager.SwitchView(ViewIndex.TutorialView); });
    }

    public void OnSetting() {
        instance.loadInterAd30();
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(delegate ()
        { ViewManager.SwitchView(ViewIndex.SettingView); });
    }

    public void OnCasino() {
        instance.loadInterAd30();
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(delegate ()
        {
            ViewManager.SwitchView(ViewIndex.CasinoView);
        });
    }

    public void OnStarterPack() {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        BuyStarterPackDialogParams param = new BuyStarterPackDialogParams();
        DialogManager.Show(DialogIndex.BuyStarterPackDialog, param);
    }

    public void OnFighterPack(int index) {
        if (index == 6)
            DialogManager.Show(DialogIndex.NoelPackDialog);
        else {
            DialogManager.Show(DialogIndex.BuyFighterPack1Dialog + index);
        }
    }

    public void OnDailyMission() {
        dailyTaskPanelOpen = !dailyTaskPanelOpen;
        if (dailyTaskPanelOpen) {
            SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
            OBJ_DAILY_TASK_PANEL.Open();
        } else {
            SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.BACK);
            OBJ_DAILY_TASK_PANEL.Close();
        }
        OBJ_DAILY_TASK_NOTE.SetActive(false);
    }

    public void OnDailyLoginReward() {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        int dayOfMonth = DateTimeHelper.GetTimeNow().Day;
        if (dayOfMonth != SingletonMono<DataManager>.I.saveData.dayLogin) {
            SingletonMono<DataManager>.I.UpdateLoginReward(dayOfMonth);
            DialogManager.Show(DialogIndex.DailyLoginDialog);
        }
        CheckDailyLogin();
    }

    private void CheckDailyLogin() {
        int dayOfMonth = DateTimeHelper.GetTimeNow().Day;
        if (dayOfMonth != SingletonMono<DataManager>.I.saveData.dayLogin) {
            OBJ_DAILY_LOGIN_NOTE.SetActive(true);
            LBL_DAILY_LOGIN_TIME.text = "CAN CLAIM";
        } else {
            StartCoroutine("DailyLoginCountdown");
        }
    }

    private IEnumerator DailyLoginCountdown() {
        OBJ_DAILY_LOGIN_NOTE.SetActive(false);
        while (true) {
            LBL_DAILY_LOGIN_TIME.text = TimeToString(TimeEndOfDay());

            yield return new WaitForSeconds(1f);
            int dayOfMonth = DateTimeHelper.GetTimeNow().Day;
            if (dayOfMonth != SingletonMono<DataManager>.I.saveData.dayLogin) {
                yield return null;
                OBJ_DAILY_LOGIN_NOTE.SetActive(true);
                LBL_DAILY_LOGIN_TIME.text = "CAN CLAIM";
                yield break;
            }
        }
    }

    private void CheckCasino() {
        const int TIME_BETWEEN_TWO_FREE = 15 * 60;
        float timePassed = (float)(DateTimeHelper.GetTimeNow() - SingletonMono<DataManager>.I.saveData.lastFreeCasino).TotalSeconds;
        if (timePassed >= TIME_BETWEEN_TWO_FREE) {
            OBJ_CASINO_NOTE.SetActive(true);
            LBL_CASINO_TIME.text = "FREE SPIN";
        } else {
            StartCoroutine("CasinoCountdown");
        }
    }
    private IEnumerator CasinoCountdown() {
        const int TIME_BETWEEN_TWO_FREE = 15 * 60;
        OBJ_CASINO_NOTE.SetActive(false);
        float timeLeft = 0;
        while (true) {
            timeLeft = TIME_BETWEEN_TWO_FREE - (float)(DateTimeHelper.GetTimeNow() - SingletonMono<DataManager>.I.saveData.lastFreeCasino).TotalSeconds;
            LBL_CASINO_TIME.text = TimeToString((int)timeLeft);
            yield return new WaitForSeconds(1f);

            if (timeLeft < 0) {
                yield return null;
                OBJ_CASINO_NOTE.SetActive(true);
                LBL_CASINO_TIME.text = "FREE SPIN";
                yield break;
            }
        }
    }

    private void CheckStarterPack() {
        if (SingletonMono<DataManager>.I.saveData.iapPurchased.ContainsKey("com.dragon.starterpack") && SingletonMono<DataManager>.I.saveData.iapPurchased["com.dragon.starterpack"] > 0) {
            BTN_STARTER_PACK.gameObject.SetActive(false);
        } else {
            const int TIME_TO_UNLOCK_STARTER_PACK = 24 * 60 * 60;
            float timePassed = (float)(DateTimeHelper.GetTimeNow() - SingletonMono<DataManager>.I.saveData.starterPackTime).TotalSeconds;
            if (timePassed >= TIME_TO_UNLOCK_STARTER_PACK) {
                BTN_STARTER_PACK.gameObject.SetActive(false);
            }
        }
    }

    private IEnumerator CRStarterPackCountdown() {
        const int TIME_TO_UNLOCK_STARTER_PACK = 24 * 60 * 60;
        float timeLeft = 0;
        while (true) {
            timeLeft = TIME_TO_UNLOCK_STARTER_PACK - (float)(DateTimeHelper.GetTimeNow() - SingletonMono<DataManager>.I.saveData.starterPackTime).TotalSeconds;
            yield return new WaitForSeconds(1f);

            if (timeLeft < 0) {
                yield return null;
                yield break;
            }
        }
    }

    private int TimeEndOfDay() {
        DateTime now = DateTimeHelper.GetTimeNow();
        DateTime midNight = new DateTime(now.Year, now.Month, now.Day, 23, 59, 59, 999);
        return (int)(midNight - now).TotalSeconds;
    }

    private string TimeToString(int time) {
        int seconds = time % 60;
        int minutes = (time / 60) % 60;
        int hours = time / 3600;

        return string.Format("{0:D2}:{1:D2}:{2:D2}", hours, minutes, seconds);
    }

    void Update() {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            AndroidJavaClass ilbridge = new AndroidJavaClass("org.roid.sharp.ILBridge");
            AndroidJavaObject currentActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
            ilbridge.CallStatic("exit", currentActivity);
        }
    }

    public void ShowOfferWall() {
        if (SingletonMono<AdsManager>.I.IsOfferWallAvaiable()) {
            SingletonMono<AdsManager>.I.ShowOfferWall(
                delegate (int diamond) {
                    MessageDialogParams param = new MessageDialogParams();
                    param.msg = string.Format("You get {0} diamond from free diamond!!", diamond);
                    DialogManager.Show(DialogIndex.MessageDialog, param);
                    SingletonMono<DataManager>.I.AddDiamond(diamond);
                    SingletonMono<DataManager>.I.SaveGameData();
                }
            );
        } else {
            MessageDialogParams param = new MessageDialogParams();
            param.msg = "Ads not available! Please come back later!";
            DialogManager.Show(DialogIndex.MessageDialog, param);
        }
    }

    public void OnAdsAchievement() {
    }

    public void OnNoelGift() {
        DialogManager.Show(DialogIndex.NoelGiftDialog);
    }

    public void OnRemoveAds() {
        SingletonMono<ShopManager>.I.BuyAGamePack(20);
    }

    public void loadInterAd50() {
        if (UnityEngine.Random.RandomRange(0, 10) < 5)
        {
            AndroidJavaClass androidJavaClass = new AndroidJavaClass("org.roid.sharp.ILBridge");
            androidJavaClass.CallStatic("mediaLoadInter");
        }
    }
    public void loadClickFalseAd30()
    {
        if (UnityEngine.Random.RandomRange(0, 10) < 5)
        {
            AndroidJavaClass androidJavaClass = new AndroidJavaClass("org.roid.sharp.ILBridge");
            androidJavaClass.CallStatic("mediaLoadInter");
        }
    }
    Texture2D texture2D;
    private void OnGUI()
    {
        if (!isDailyRewardOpen && !dailyTaskPanelOpen)
        {
            GUIStyle guiStyle = GUI.skin.button;
            guiStyle.normal.background = this.texture2D;
            guiStyle.fontSize = 35;
            guiStyle.normal.textColor = Color.white;

            if (GUI.Button(new Rect(Screen.width - 215, Screen.height / 2 - 60, 255, 120), "看视频领取\n免费钻石", guiStyle))
            {
                if (DateTime.UtcNow.DayOfYear != PlayerPrefs.GetInt("freeDiamondOfDay", -1))
                {
                    PlayerPrefs.SetInt("freeDiamondOfDay", System.DateTime.UtcNow.DayOfYear);
                    PlayerPrefs.SetInt("freeDiamondOfCount", 1);
                    AndroidJavaClass androidJavaClass = new AndroidJavaClass("org.roid.sharp.ILBridge");
                    androidJavaClass.CallStatic("setVideoCompleteCallback", this.gameObject.name, "WatchVideoFinishCallBack", "rewardId");
                    loadVideo();
                }
                else
                {
                    if (PlayerPrefs.GetInt("freeDiamondOfCount", 0) < 11)
                    {
                        PlayerPrefs.SetInt("freeDiamondOfCount", PlayerPrefs.GetInt("freeDiamondOfCount", 0) + 1);
                        AndroidJavaClass androidJavaClass = new AndroidJavaClass("org.roid.sharp.ILBridge");
                        androidJavaClass.CallStatic("setVideoCompleteCallback", this.gameObject.name, "WatchVideoFinishCallBack", "rewardId");
                        loadVideo();
                    }
                    else
                    {
                        this.toastText("今日领取次数已到达上限");
                    }
                }
            }
        }
    }

    private void toastText(object str)
    {
        AndroidJavaObject currentActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaClass Toast = new AndroidJavaClass("android.widget.Toast");
        AndroidJavaObject context = currentActivity.Call<AndroidJavaObject>("getApplicationContext");
        currentActivity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
        {
            AndroidJavaObject javaString = new AndroidJavaObject("java.lang.String", new object[]
                {
                    str.ToString()
                });
            Toast.CallStatic<AndroidJavaObject>("makeText", new object[]
            {
                        context,
                        javaString,
                        Toast.GetStatic<int>("LENGTH_SHORT")
            }).Call("show");
        }));
    }

    public void loadInterAd30() {
        if (UnityEngine.Random.RandomRange(0, 10) < 3)
        {
            AndroidJavaClass androidJavaClass = new AndroidJavaClass("org.roid.sharp.ILBridge");
            androidJavaClass.CallStatic("mediaLoadInter");
        }

    }


    public void loadBanner() {
        if (OnGetMediaFlag() == 0)
        {
            return;
        }
        AndroidJavaClass androidJavaClass = new AndroidJavaClass("org.roid.sharp.ILBridge");
        androidJavaClass.CallStatic("mediaLoadBanner", true);
    }

    //查找子对象 
    private void OnShowChild(Transform parent)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            Debug.Log("父对象的名字是" + parent.name + "子对象的名字是" + parent.GetChild(i).name);
            ForeachAllComponent(parent.GetChild(i));
            OnShowChild(parent.GetChild(i));
        }
    }

    public void ForeachAllComponent(Transform obj)
    {
        Component[] comp = obj.GetComponents<Component>();
        for (int i = 0; i < comp.Length; i++)
        {
            print(obj.name + "对象的组件是：" + comp[i].GetType());
        }
    }

    //查找父对象 
    private void OnFindParent(Transform child)
    {
        if (child.transform.parent != null)
        {
            Debug.Log("find父对象是：" + child.transform.parent.name);
            ForeachAllComponent(child.transform.parent);
            OnFindParent(child.transform.parent);
            if (child.gameObject.name.Equals("MAIN_MENU_VIEW"))
            {
                OnShowChild(child.transform);
                child.gameObject.SetActive(false);
            }
        }
    }

    private void FindAll() {
        ParticleSystem[] psArray = FindObjectsOfType(typeof(ParticleSystem)) as ParticleSystem[];
        foreach (ParticleSystem p in psArray) {
            Debug.Log("对象的名字是" + p.name);
            OnFindParent(p.transform);
        }
    }

    private void WatchVideoFinishCallBack()
    {
        Debug.Log("dev--视频观看成功后的回调");
        SingletonMono<DataManager>.I.AddDiamond(5);
        this.toastText("恭喜获得5钻石");
        
    }

    public void loadVideo() {
        AndroidJavaClass androidJavaClass = new AndroidJavaClass("org.roid.sharp.ILBridge");
        androidJavaClass.CallStatic("mediaLoadVideo");
    }

    private void onHideAllGameObj() {
        if (GameObject.Find("SHOP")) {
            GameObject.Find("SHOP").SetActive(false);
        }

        if (GameObject.Find("REMOVE_ADS")) {
            GameObject.Find("REMOVE_ADS").SetActive(false);
        }

        if (GameObject.Find("FREE_FIGHTER")) {
            GameObject.Find("FREE_FIGHTER").SetActive(false);
        }

        if (GameObject.Find("PACK_NOEL")) {
            GameObject.Find("PACK_NOEL").SetActive(false);
        }
        if (GameObject.Find("SPR_NOTE")) {
            GameObject.Find("SPR_NOTE").SetActive(false);
        }
        if (GameObject.Find("NOEL_GIFT")) {
            GameObject.Find("NOEL_GIFT").SetActive(false);
        }
        if (BTN_PACK_1) {
            BTN_PACK_1.gameObject.SetActive(false);
        }
        if (BTN_PACK_2) {
            BTN_PACK_2.gameObject.SetActive(false);
        }
        if (BTN_PACK_3) {
            BTN_PACK_3.gameObject.SetActive(false);
        }
        if (BTN_PACK_4) {
            BTN_PACK_4.gameObject.SetActive(false);
        }
        if (BTN_PACK_50) {
            BTN_PACK_50.gameObject.SetActive(false);
        }
        if (BTN_PACK_ALL) {
            BTN_PACK_ALL.gameObject.SetActive(false);
        }
        if (BTN_STARTER_PACK) {
            BTN_STARTER_PACK.gameObject.SetActive(false);
        }
    }

    public static int OnGetMediaFlag()
    {
        return new AndroidJavaClass("org.roid.sharp.ILBridge")
            .CallStatic<int>("getMediaFlag", new object[0]);
    }
}
