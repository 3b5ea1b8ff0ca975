/*
 * Checks the start of the game. Money, unlocks, settings and daily-mission progress come back
 * after a second Play.Boot on the same data folder; the menu shows the starting money and leads to
 * mode selection; Escape on the menu quits.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void SaveIsReadBackAfterTheSingletonsAreRebuilt()
    {
        string dir = Play.NewDataDir();
        Play.Boot(dir);
        DataManager.I.AddZeni(500);
        DataManager.I.AddDiamond(7);
        // GOHAN costs 300 zeni, taken from the 530 held.
        DataManager.I.UnlockNewCharacter(CurrencyType.ZENIE, 300, "GOHAN");
        DataManager.I.isMusicOn = false;
        DataManager.I.isSoundOn = false;
        DataManager.I.isVibrateOn = false;
        DataManager.I.UpdateDailyMission(1, 1);

        // Booting again on the same folder rebuilds the singletons from the saved data.
        Play.Boot(dir);

        // 30 + 500 - 300, then the menu's 30 of the new start
        Assert.Equal(260, DataManager.I.zeni);
        Assert.Equal(7, DataManager.I.diamond);
        Assert.True(DataManager.I.IsUnlockCharacter("GOHAN"));
        Assert.False(DataManager.I.isMusicOn);
        Assert.False(DataManager.I.isSoundOn);
        Assert.False(DataManager.I.isVibrateOn);
        Assert.Equal(1, DataManager.I.GetDailyMission(1).number);
    }

    [Fact]
    public void MenuShowsMoneyAndStartLeadsToSelectMode()
    {
        Host host = Play.Boot();
        Assert.Contains("== MenuView", host.Screen());
        // A fresh folder starts with 30 zeni and no diamonds.
        Assert.Contains("zeni 30 | diamonds 0", host.Screen());

        string screen = host.Click("OnStartGame");

        Assert.Contains("== SelectModeView", screen);
    }

    [Fact]
    public void EscapeOnTheMenuEndsTheProgram()
    {
        Host host = Play.Boot();

        host.Run("key Escape");

        Assert.True(host.Quit);
    }
}
