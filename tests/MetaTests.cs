// Tests of the menu's meta game: daily login and rewards, daily tasks, settings, gift codes, Noel gift, tutorial,
// free diamonds, the small dialogs. "A new day" sets the saved dates back, as the game reads DateTime.Now.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Constants;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test boots a Host through Play and drives it with Click and Run, then checks the returned
/// screen text and the DataManager.I singleton. Tests that need saved state to outlast a restart
/// pass the same data folder to every Play.Boot.
/// </summary>
public class MetaTests
{
    [Fact]
    public void LoginGivesFifteenZeniOnceADay()
    {
        Host host = Play.Boot();

        // A boot starts with 30 zeni, so the login reward of 15 shows as 45. A second click on the
        // same day opens no dialog, and the total stays at 45.
        string screen = host.Click("OnDailyLoginReward");
        Assert.Contains("dialogs: DailyLoginDialog | zeni 45", screen);
        host.Click("OnOK");
        screen = host.Click("OnDailyLoginReward");
        Assert.Contains("dialogs: - | zeni 45", screen);

        // Clearing the saved login day makes today count as new, which pays another 15: 45 + 15 =
        // 60.
        DataManager.I.saveData.dayLogin = 0;
        Assert.Contains("dialogs: DailyLoginDialog | zeni 60", host.Click("OnDailyLoginReward"));
    }

    [Fact]
    public void DailyRewardGivesEachDaysRewardOnceADay()
    {
        string dir = Play.NewDataDir();
        // A fresh folder has no saved reward progress, and its first boot opens no reward dialog.
        Assert.Contains("dialogs: -", Play.Boot(dir).Screen());

        // Saving progress whose last claim was yesterday makes the next boot offer a reward again.
        SetRewardDay(0);
        Host host = Play.Boot(dir);
        Assert.Contains("dialogs: DailyRewardDialog", host.Screen());
        int zeni = DataManager.I.zeni;
        // ClaimedDay 0 pays 50 zeni.
        Assert.Contains("Your daily reward: 50 Zenni!!", host.Click("ClaimButton"));
        Assert.Equal(zeni + 50, DataManager.I.zeni);

        // the same day again: nothing to claim
        Assert.Contains("dialogs: -", Play.Boot(dir).Screen());

        // ClaimedDay 1 pays 5 diamonds. A fresh folder starts with none, so the total is exactly
        // 5.
        SetRewardDay(1);
        host = Play.Boot(dir);
        Assert.Contains("Your daily reward: 5 Diamond!!", host.Click("ClaimButton"));
        Assert.Equal(5, DataManager.I.diamond);

        // every reward claimed: the popup has nothing to claim
        SetRewardDay(7);
        // With ClaimedDay 7, the popup opened by hand lists no reward left to claim.
        host = Play.Boot(dir);
        DailyRewardManager.I.OpenDailyRewardPopup();
        Assert.DoesNotContain("ClaimButton", host.Screen());
    }

    // The saved reward progress with its last claim set back to yesterday.
    static void SetRewardDay(int claimedDay)
    {
        // ClaimedDay picks the next reward (0 pays 50 zeni, 1 pays 5 diamonds, 7 pays none).
        // LastClaimDay is the UTC day of the year minus one, so the saved claim dates from
        // yesterday.
        PlayerPrefs.SetString("dailyreward", "{\"ClaimedDay\":" + claimedDay + ",\"LastClaimDay\":" + (DateTime.UtcNow.DayOfYear - 1) + "}");
    }

    [Fact]
    public void DailyTasksCountPlayAndAreClaimedDoubledAndRenewedOnANewDay()
    {
        string dir = Play.NewDataDir();
        Play.Boot(dir);
        // what RewardView counts after two versus fights and an arcade fight
        DataManager.I.UpdateDailyMission(1, 1);
        DataManager.I.UpdateDailyMission(1, 1);
        DataManager.I.UpdateDailyMission(2, 1);
        Host host = Play.Boot(dir);
        string screen = host.Click("OnDailyMission");
        Assert.Contains("dailyTaskList0/LBL_TASK_PROGRESS: 进度: 2/2", screen);
        Assert.Contains("dailyTaskList1/LBL_TASK_PROGRESS: 进度: 1/3", screen);

        // Doubling turns task 0's reward of 20 into 40 and hides the doubling button.
        screen = host.Click("BTN_DAILY_TASK_X2");
        Assert.Contains("dailyTaskList0/LBL_REWARD: x40", screen);
        Assert.DoesNotContain("BTN_DAILY_TASK_X2", screen);
        int zeni = DataManager.I.zeni;
        // Claiming pays the doubled 40 zeni and marks task 0 done, and entry 4 moves to 1/3 with
        // this claim. No claim button is left, because no other task is full.
        screen = host.Click("BTN_CLAIM");
        Assert.Equal(zeni + 40, DataManager.I.zeni);
        Assert.Contains("dailyTaskList0/LBL_CLAIM: 签到完成", screen);
        Assert.Contains("dailyTaskList4/LBL_TASK_PROGRESS: 进度: 1/3", screen);
        Assert.DoesNotContain("BTN_CLAIM", screen);

        // Clearing playedDay and saving makes the next boot a new day, so the progress, the reward
        // of 20 and the doubling button all return.
        DataManager.I.saveData.playedDay = 0;
        DataManager.I.SaveGameData();
        screen = Play.Boot(dir).Screen();
        Assert.Contains("dailyTaskList0/LBL_TASK_PROGRESS: 进度: 0/2", screen);
        Assert.Contains("dailyTaskList0/LBL_REWARD: x20", screen);
        Assert.Contains("BTN_DAILY_TASK_X2", screen);
    }

    [Fact]
    public void RefreshRenewsTheTasksOnceAllAreClaimed()
    {
        string dir = Play.NewDataDir();
        Play.Boot(dir);
        // fights, a reborn by video and casino spins, as RewardView and CasinoView count them
        foreach (int id in new[] { 1, 2, 3, 4, DailyTask.USE_CASINO })
            DataManager.I.UpdateDailyMission(id, 3);
        // The loop above gave each listed mission 3, which fills five tasks; this reboot reads
        // that saved progress.
        Host host = Play.Boot(dir);
        host.Click("OnDailyMission");
        // Five claims, one per filled task, and the refresh button stays hidden after each of
        // them.
        for (int i = 0; i < 5; i++)
            Assert.DoesNotContain("BTN_DAILY_TASK_REFRESH", host.Click("BTN_CLAIM"));
        // the sixth task counts the claims
        string screen = host.Click("BTN_CLAIM");
        // The six claims together have paid 15 diamonds on a folder that started with none.
        Assert.Equal(15, DataManager.I.diamond);
        Assert.Contains("dailyTaskList4/LBL_CLAIM: 签到完成", screen);

        // Once every task is claimed, refresh starts a new set at zero and hides itself again.
        screen = host.Click("BTN_DAILY_TASK_REFRESH");
        Assert.Contains("dailyTaskList0/LBL_TASK_PROGRESS: 进度: 0/2", screen);
        Assert.DoesNotContain("BTN_DAILY_TASK_REFRESH", screen);
    }

    [Fact]
    public void SettingsAreHonouredAndLeadToCreditsHelpRatingAndGiftCode()
    {
        Host host = Play.Boot();
        host.Click("OnSetting");
        // Sound is switched off and its source stopped, so the assert below shows that the music
        // toggle played nothing on soundSource.
        host.Click("OnSoundChange");
        AudioManager.I.soundSource.Stop();
        host.Click("OnMusicChange");
        Assert.False(AudioManager.I.soundSource.isPlaying);
        string screen = host.Click("OnVibrateChange");
        Assert.Contains("LBL_SOUND: OFF | OnMusicChange/LBL_MUSIC: OFF | OnVibrateChange/LBL_VIBRATE: OFF", screen);
        // Closing returns to the menu, whose summary shows no music part while music is off.
        screen = host.Click("OnClose");
        Assert.Contains("== MenuView", screen);
        Assert.DoesNotContain("| music", screen);

        host.Click("OnSetting");
        // Credits and help both open from settings, and closing credits comes back to settings.
        Assert.Contains("== CreditView", host.Click("OnCredit"));
        Assert.Contains("== SettingView", host.Click("OnClose"));
        Assert.Contains("dialogs: HelpDialog", host.Click("OnControl"));
        host.Click("OnBack");
        // The gift-code view shows the device ID as the user ID.
        Assert.Contains("DeviceIDText: User ID: ", host.Click("OnGiftCode"));
        host.Click("OnClose");
        // The rating dialog is opened by command; answering yes pays 3 diamonds and sets
        // ratingCounter to 12.
        host.Run("dialog RatingDialog");
        host.Click("OnYes");
        Assert.Equal(3, DataManager.I.diamond);
        Assert.Equal(12, DataManager.I.saveData.ratingCounter);
    }

    [Fact]
    public void GiftCodeGivesOnceAndRefusesBadCodes()
    {
        // Start runs the local server. The class's static constructor has already set GIFTCODE_URL
        // by the time this call returns.
        GiftServer.Start();
        string dir = Play.NewDataDir();
        Host host = OpenGiftCode(dir);

        // WELCOME1 pays 50 diamonds and unlocks GOHAN and PICCOLO. Each refused code below leaves
        // those 50 unchanged.
        Assert.Contains("Receive gift success!! 50 Diamond and anwsome fighters!!", Use(host, "WELCOME1"));
        Assert.Equal(50, DataManager.I.diamond);
        Assert.True(DataManager.I.IsUnlockCharacter("GOHAN") && DataManager.I.IsUnlockCharacter("PICCOLO"));
        Assert.Contains("Giftcode error: Invalid_GiftCode!!", Use(host, "ABC"));
        Assert.Contains("Giftcode error: WrongUDID!!", Use(host, "OTHERDEV"));
        Assert.Contains("Giftcode error: Invalid_GiftCode!!", Use(host, "NOSUCHCD"));
        Assert.Equal(50, DataManager.I.diamond);

        // used, also after a restart
        Assert.Contains("Giftcode error: UsedGiftCode!!", Use(OpenGiftCode(dir), "WELCOME1"));
        // The used mark survives a reboot on the same folder, and no second payment is made.
        Assert.Equal(50, DataManager.I.diamond);
    }

    /// <summary>
    /// Boots on the given folder and opens the gift-code view from settings.
    /// </summary>
    static Host OpenGiftCode(string dir)
    {
        Host host = Play.Boot(dir);
        host.Click("OnSetting");
        host.Click("OnGiftCode");
        return host;
    }

    /// <summary>
    /// Types the code and presses use, keeps the resulting screen, then presses back so the view is
    /// ready for another code.
    /// </summary>
    static string Use(Host host, string code)
    {
        host.Run("type " + code);
        string screen = host.Click("OnUse");
        host.Click("OnBack");
        return screen;
    }

    [Fact]
    public void NoelGiftWaitsForItsCooldownThenGivesTheFighter()
    {
        string dir = Play.NewDataDir();
        Host host = Play.Boot(dir);
        // Before the cooldown ends, the dialog offers only OK. After 1.5 seconds, the timer reads
        // less than a full day.
        string screen = host.Click("OnNoelGift");
        Assert.Contains("OKButton", screen);
        Assert.DoesNotContain("ClaimButton", screen);
        Assert.Contains("CooldownText: Cooldown: 23:59:", host.Run("wait 1.5"));
        host.Click("OKButton");

        // The saved ClaimedDay is a UTC time one minute back, written with DateTime's default
        // text; with it, the next boot offers ClaimButton.
        PlayerPrefs.SetString("noel_gift", "{\"ClaimedDay\":\"" + DateTime.UtcNow.AddMinutes(-1) + "\"}");
        host = Play.Boot(dir);
        host.Click("OnNoelGift");
        // Claiming closes the dialog and unlocks the Noel fighter.
        Assert.Contains("dialogs: -", host.Click("ClaimButton"));
        Assert.True(DataManager.I.IsUnlockCharacter(NoelGiftManager.sNoelGiftFighter));
    }

    [Fact]
    public void TutorialStepsRunAndReturnToTheMenu()
    {
        Host host = Play.Boot();
        // The three steps, 0 to 2, wrap both ways: next from step 2 returns to step 0, and
        // previous from step 0 goes to step 2.
        Assert.Contains("tutorialStep0/Text", host.Click("OnHowToPlay"));
        host.Click("OnNext");
        Assert.Contains("tutorialStep2/Text", host.Click("OnNext"));
        Assert.Contains("tutorialStep0/Text", host.Click("OnNext"));
        Assert.Contains("tutorialStep2/Text", host.Click("OnPre"));
        Assert.Contains("== MenuView", host.Click("OnBack"));
    }

    [Fact]
    public void VideosGiveDiamondsUpToTheDailyCapOfferWallAndAchievement()
    {
        Host host = Play.Boot();
        // Eleven videos pay 5 diamonds each, 55 in all. The twelfth hits the daily cap and pays
        // nothing.
        for (int i = 0; i < 11; i++)
            Assert.Contains("[toast] 恭喜获得5钻石", host.Run("gui 看视频领取 免费钻石"));
        Assert.Contains("[toast] 今日领取次数已到达上限", host.Run("gui 看视频领取 免费钻石"));
        Assert.Equal(55, DataManager.I.diamond);

        // With no ads available, the offer wall only shows a message.
        Assert.Contains("msg: Ads not available! Please come back later!", host.Click("ShowOfferWall"));
        host.Click("OnBack");

        // the fighter unlocked by watched ads shows the achievement
        host.Click("OnShop");
        // Finds the shop button whose row has a text starting with "View total". The click command
        // takes a 1-based index, hence the +1.
        int item = host.Buttons.FindIndex(b => b.transform.parent.GetComponentsInChildren<Text>().Any(t => t.text.StartsWith("View total")));
        Assert.Contains("CurrentAdsWatched: 0/30", host.Run("click " + (item + 1)));
    }

    [Fact]
    public void SmallDialogsAnswerTheirCallbacks()
    {
        Host host = Play.Boot();
        // 30 + 270 = 300 zeni, exactly GOHAN's price, so buying leaves 0.
        DataManager.I.AddZeni(270);
        host.Click("OnShop");
        Assert.Contains("msg: Are you sure you want to buy GOHAN?", host.Click("BTN_UNLOCK"));
        // No closes the question without buying.
        host.Click("OnNo");
        Assert.False(DataManager.I.IsUnlockCharacter("GOHAN"));
        host.Click("BTN_UNLOCK");
        Assert.Contains("msg: You have unlocked a new warrior!!", host.Click("OnYes"));
        host.Click("OnBack");
        Assert.True(DataManager.I.IsUnlockCharacter("GOHAN"));
        Assert.Equal(0, DataManager.I.zeni);

        host.Click("OnIAP");
        // Backing out of the ad offer pays nothing, while taking the option pays 20 zeni.
        host.Click("OnWatchAdsBuyZenie");
        Assert.Contains("dialogs: -", host.Click("OnBack"));
        Assert.Equal(0, DataManager.I.zeni);
        host.Click("OnWatchAdsBuyZenie");
        host.Click("optionButton");
        Assert.Equal(20, DataManager.I.zeni);
        host.Click("OnBack");

        // Cancel keeps the program running, and OK sets Quit.
        host.Run("dialog ExitGameDialog");
        host.Click("OnCancel");
        Assert.False(host.Quit);
        host.Run("dialog ExitGameDialog");
        host.Click("OnOK");
        Assert.True(host.Quit);
    }
}

// The gift-code host for the tests: serves stubs/giftcode (copied to the output) on a free loopback port; an unknown code answers 404 with
// no body. GiftCodeManager reads GIFTCODE_URL once, so the port is chosen once per test run.
static class GiftServer
{
    /// <summary>
    /// The gift server's base URL, fixed once by the static constructor.
    /// </summary>
    static readonly string Url;
    /// <summary>
    /// Null until Start creates it. Any later Start returns early, so there is one listener and one
    /// serving thread.
    /// </summary>
    static HttpListener listener;

    static GiftServer()
    {
        // Port 0 lets the OS pick a free loopback port. The probe is stopped at once so that the
        // HttpListener can take that port.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
        probe.Stop();
        Environment.SetEnvironmentVariable("GIFTCODE_URL", Url);
    }

    public static void Start()
    {
        if (listener != null)
            return;
        // Files are served from the giftcode folder beside the test binaries.
        string dir = Path.Combine(AppContext.BaseDirectory, "giftcode");
        listener = new HttpListener();
        listener.Prefixes.Add(Url);
        listener.Start();
        // A background thread, so it does not keep the process alive after the tests end; it
        // answers one request at a time, in an endless loop.
        new Thread(() =>
        {
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                // Only the last path segment names the file, so a request for /x/WELCOME1 reads
                // giftcode/WELCOME1.
                string file = Path.Combine(dir, Path.GetFileName(context.Request.Url.AbsolutePath));
                byte[] body = File.Exists(file) ? File.ReadAllBytes(file) : Encoding.UTF8.GetBytes("<html><body>404 Not Found</body></html>");
                // The status is set before the body is written, because HttpListenerResponse sends
                // its headers on the first write.
                context.Response.StatusCode = File.Exists(file) ? 200 : 404;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }) { IsBackground = true }.Start();
    }
}
