/*
 * Drives the world map menu and its dialogs through the Play helpers. Each screen test starts a
 * fresh game on a prepared save, taps objects by name, and checks rendered screen lines or
 * PlayerSave fields. The tests cover screen navigation, mission markers and briefings, the
 * tutorial, the daily login streak, training cooldowns, red dots, rank-up and the first-charge
 * offer. The listener test needs no Start, because it only uses EventManager.
 */
using System;
using UnityEngine;
using Xunit;
using static Play;

public class MenuTests
{
    [Fact]
    public void StartOpensTheWorldMapWithTheTopMenusMoney()
    {
        Start();
        Shows("Canvas/TopMenu/Dollar \"5,000\"");
        Shows("Canvas/TopMenu/Gold \"100\"");
        Shows("Canvas/Screens/WorldMapScene/btnWeaponShop (tap)");
    }

    [Fact]
    public void MapButtonsOpenTheirScreensAndCloseBringsBackTheMap()
    {
        Start();
        // Each pair is a map button and the screen it opens. The loop relies on btnClose bringing
        // back WorldMapScene, because the next button is on the map.
        foreach (var (button, screen) in new[] { ("btnWeaponShop", "WeaponShopScene"), ("btnStore", "StoreScene"), ("btnQuest", "QuestScene"), ("btnArchievement", "ArchievementScene") })
        {
            Tap(button);
            Shows("Canvas/Screens/" + screen);
            DoesNotShow("WorldMapScene");
            Tap(screen + "/btnClose");
            Shows("Canvas/Screens/WorldMapScene");
            DoesNotShow(screen);
        }
        // Training is checked outside the loop because it brings up the Trainer objects, not a
        // Canvas screen with a close button.
        Tap("btnTraining");
        Shows("Trainer/SpawnPoints");
    }

    [Fact]
    public void ARegistrationOfTheSameMethodTakesTheEarlierOnesPlace()
    {
        int calls = 0;
        // Both listeners come from the same lambda and differ only in the captured add. The test
        // expects the second registration to replace the first, so firing adds 10, not 11.
        Action<object> Listener(int add) => _ => calls += add;
        EventManager.registerIfNotRegister("TestRegistration", Listener(1));
        EventManager.registerIfNotRegister("TestRegistration", Listener(10));
        EventManager.fire("TestRegistration");
        Assert.Equal(10, calls);
        Action<object> other = _ => calls += 100;
        // Removing the separate lambda leaves only the add-10 listener, so the second fire takes
        // calls from 10 to 20.
        EventManager.registerIfNotRegister("TestRegistration", other);
        EventManager.removeListener("TestRegistration", other);
        EventManager.fire("TestRegistration");
        Assert.Equal(20, calls);
    }

    [Fact]
    public void MarkersShowTheMapsNotCompletedAndOpenTheirBriefing()
    {
        // With this one listMapStar entry, Downtown's marker is expected to be gone and Harbor's
        // to show level 2.
        Start(save => save.listMapStar.Add(3));
        DoesNotShow("P_Downtown/LevelChoose");
        Shows("Canvas/Screens/WorldMapScene/P_Harbor/LevelChoose/Level \"2\"");
        Tap("P_Hospital/LevelChoose");
        Shows("Canvas/Screens/MissionInfoScene/MissionName \"Hospital\"");
        Shows("Canvas/Screens/MissionInfoScene/RewardDollar \"6,000\"");
        Shows("Canvas/Screens/MissionInfoScene/RecommendWeapon [UI/WeaponInShop/gun_ak47]");
        // Accepting sets Controller.Ins.playingMap and hides the whole Canvas, so no "Canvas" line
        // remains on screen.
        Tap("btnAccept");
        Assert.Equal("Hospital", Controller.Ins.playingMap.mapName);
        DoesNotShow("Canvas");
    }

    [Fact]
    public void QuickPlayAndTheDesignersPlayOpenTheirBriefing()
    {
        Start(save => save.listMapStar.Add(1));
        Tap("btnQuickPlay");
        Shows("Canvas/Screens/MissionInfoScene/MissionName \"Harbor\"");
        Tap("MissionInfoScene/btnClose");
        Tap("btnPlay");
        Shows("Canvas/Screens/WorldMapScene");
        // The "text" command puts 3 into the LevelNum field, so the next btnPlay opens that
        // level's briefing instead of returning to the map.
        Run("text LevelNum 3");
        Tap("btnPlay");
        Shows("Canvas/Screens/MissionInfoScene/MissionDesc \"Find the survivors on every floor.\"");
    }

    [Fact]
    public void TheTutorialLeadsThroughQuickPlayToTheFightOnce()
    {
        // With tutorialDone false, Start leaves firstTimePlay unset. The final assertion shows
        // that going through the tutorial writes it.
        Start(tutorialDone: false);
        Tap("btnTutorial");
        Shows("Canvas/Screens/MissionInfoScene/MissionName \"Downtown\"");
        Tap("btnTutorial");
        Assert.Equal("Downtown", Controller.Ins.playingMap.mapName);
        Assert.True(PlayerPrefs.HasKey("firstTimePlay"));
    }

    [Fact]
    public void AKeptStreakOpensTheBonusWhoseClaimPaysOnceADay()
    {
        Start(save =>
        {
            // A last login yesterday and a streak of 2 make today day 3. Claiming raises gold from
            // 100 to 130. Reopening the dialog then shows the claim button off.
            save.lastLoginDay = Utils.GetCurrentDayOfYear() - 1;
            save.loginStreak = 2;
        });
        Shows("DialogDailyBonus/Days/Day3/Today");
        Tap("DialogDailyBonus/btnClaim");
        Shows("Canvas/TopMenu/Gold \"130\"");
        DoesNotShow("DialogDailyBonus");
        Tap("btnDailyLogin");
        Shows("DialogDailyBonus/btnClaim (off)");
    }

    [Fact]
    public void ABrokenStreakStartsAgainWithoutTheBonusDialog()
    {
        Start(save =>
        {
            // A gap of three days resets the streak to 1, and no dialog opens at start.
            save.lastLoginDay = Utils.GetCurrentDayOfYear() - 3;
            save.loginStreak = 5;
        });
        DoesNotShow("DialogDailyBonus");
        Assert.Equal(1, PlayerSave.Ins.loginStreak);
        Tap("btnDailyLogin");
        Shows("DialogDailyBonus/Days/Day1/Today");
    }

    [Fact]
    public void WithNoTrainingLeftTrainingDoesNotStartUntilTheCooldownEnds()
    {
        long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        // Four training timestamps are saved: one two hours old and three a minute old. After a
        // one-second wait, the counter is expected to read 0.
        Start(save => save.listTrainingTime.AddRange(new[] { now - 7200, now - 60, now - 60, now - 60 }));
        Run("wait 1");
        Shows("Canvas/Screens/WorldMapScene/btnTraining/TrainingCount \"0\"");
        Tap("btnTraining");
        Shows("DialogOK/Text \"No training left. Come back later!\"");
        DoesNotShow("Trainer");
        PlayerSave.Ins.listTrainingTime[0] = now - 7200;
        Run("wait 1");
        Shows("Canvas/Screens/WorldMapScene/btnTraining/TrainingCount \"1\"");
    }

    [Fact]
    public void RedDotsShowClaimableQuestsAndAchievements()
    {
        // Raising the first quest's count puts the red dot on the quest button only.
        Start(save => save.listQuest[0].currentCount = 1);
        Shows("Canvas/Screens/WorldMapScene/btnQuest/ExclamationMark");
        DoesNotShow("btnArchievement/ExclamationMark");
    }

    [Fact]
    public void RankUpShowsItsDialog()
    {
        Start();
        // The rank number travels as the event's data object.
        Fire(Constants.ZCEvent.RankUp, 4);
        Shows("DialogOK/Text \"Congratulation you have reached rank 4\"");
    }

    [Fact]
    public void TheFirstChargeOfferFailsUnpaidAndASuccessCreditsAndCounts()
    {
        Start();
        Shows("DialogFirstTimeCharge/Amount \"500\"");
        // Tapping buy is expected to end in the not-completed dialog. The test then calls
        // onPurchasedSuccess directly to act as a completed purchase.
        Tap("btnBuy");
        Shows("DialogOK/Text \"The purchase was not completed\"");
        IAP.Ins.onPurchasedSuccess("gold_first_charge");
        Assert.True(PlayerSave.Ins.chargedFirstTime);
        // The first charge adds 500 gold to the starting 100 and counts once for the Charge quest.
        Assert.Equal(600, PlayerSave.Ins.gold);
        Assert.Equal(1, PlayerSave.Ins.listQuest.Find(q => q.questType == Constants.QuestType.Charge).currentCount);
        Tap("btnEvent");
        Tap("btnClose");
        // Resetting data brings gold back to 100 and writes a save with chargedFirstTime false.
        Tap("btnResetData");
        Assert.Equal(100, PlayerSave.Ins.gold);
        Assert.False(PlayerSave.Load().chargedFirstTime);
    }
}
