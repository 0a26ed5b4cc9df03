/*
 * Tests the quest, achievement, invite-friend and store screens. Rows pulls the rendered lines of
 * one list in screen order, so index 0 is the item listed first. Buttons in a particular row are
 * pressed through the row's child index, because tapping by name reaches only one match.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class ScreenTests
{
    /// <summary>
    /// The trailing space after child keeps, for example, "Title" from matching a longer name that
    /// starts with it. Lines are trimmed so that EndsWith checks work.
    /// </summary>
    private static string[] Rows(string container, string child) =>
        Host.Screen().Split('\n').Where(l => l.Contains(container + "/") && l.Contains("/" + child + " ")).Select(l => l.Trim()).ToArray();

    [Fact]
    public void QuestsListClaimableFirstAndClaimPaysAndShowsClaimed()
    {
        // A finished Charge quest lists first. Claiming it pays 30 gold (100 to 130) and moves it
        // to the end marked Claimed. Today's day is stored as its claimDay.
        Start(save => save.listQuest.Find(q => q.questType == Constants.QuestType.Charge).currentCount = 1);
        Tap("btnQuest");
        Assert.EndsWith("\"Buy in the store\"", Rows("QuestContainer", "Title")[0]);
        Tap("QuestItem/btnClaim");
        Assert.Equal(130, PlayerSave.Ins.gold);
        Assert.EndsWith("\"Buy in the store\"", Rows("QuestContainer", "Title").Last());
        Assert.EndsWith("CText \"Claimed\"", Rows("QuestContainer", "CText").Last());
        Assert.Equal(Utils.GetCurrentDayOfYear(), PlayerSave.Load().listQuest.Find(q => q.questType == Constants.QuestType.Charge).claimDay);
    }

    [Fact]
    public void GoOpensTheQuestsScreenAndAnInviteCountsAFriend()
    {
        Start();
        Tap("btnQuest");
        Tap("QuestItem/btnClaim");
        Assert.Equal(1, PlayerSave.Ins.invitedFriendsCount);
        Assert.EndsWith("CText \"Claim\"", Rows("QuestContainer", "CText")[0]);
        Tap("QuestScene/btnClose");
        // Rows 1, 2 and 4 each hold a button that opens another screen. Closing returns to the
        // map, so btnQuest is tapped again each time.
        foreach (var (row, screen) in new[] { (1, "WeaponShopScene"), (2, "StoreScene"), (4, "MissionInfoScene") })
        {
            Tap("btnQuest");
            Host.Find("QuestContainer").transform.GetChild(row).Find("btnClaim").GetComponent<Button>().onClick.Invoke();
            Shows("Canvas/Screens/" + screen);
            Tap(screen + "/btnClose");
        }
        Tap("btnQuest");
        Host.Find("QuestContainer").transform.GetChild(3).Find("btnClaim").GetComponent<Button>().onClick.Invoke();
        // Training needs a short wait before its spawn points appear on screen.
        Run("wait 0.1");
        Shows("Trainer/SpawnPoints");
    }

    [Fact]
    public void ClaimAllPaysOnceADayAfterEnoughClaims()
    {
        // Every quest is complete. Claim All stays off until three claims are made. After it pays,
        // it goes off again, and a further claim does not turn it back on.
        Start(save => save.listQuest.ForEach(q => q.currentCount = q.countRequire));
        Tap("btnQuest");
        Shows("Canvas/Screens/QuestScene/btnClaimAll (off)");
        for (int i = 0; i < 3; i++)
            Tap("QuestItem/btnClaim");
        Tap("btnClaimAll");
        Assert.Equal(100 + 30 + 50, PlayerSave.Ins.gold);
        Shows("Canvas/Screens/QuestScene/btnClaimAll (off)");
        Tap("QuestItem/btnClaim");
        Shows("Canvas/Screens/QuestScene/btnClaimAll (off)");
    }

    [Fact]
    public void AchievementsListClaimableFirstAndAClaimPaysTheTier()
    {
        // Three achievement saves are added. The titles must come out with claimable ones first;
        // the first row starts with two yellow skulls lit.
        Start(save => save.listArchievement.AddRange(new[]
        {
            new PlayerSave.ArchievementSave { claimedCount = 3, process = 30 },
            new PlayerSave.ArchievementSave { claimedCount = 0, process = 0 },
            new PlayerSave.ArchievementSave { claimedCount = 1, process = 4 }
        }));
        Shows("Canvas/Screens/WorldMapScene/btnArchievement/ExclamationMark");
        Tap("btnArchievement");
        Assert.Equal(new[] { "Make 3 purchases", "Invite 20 friends", "Upgrade weapons 1 times" },
            Rows("ArchievementContainer", "Title").Select(l => l.Split('"')[1]));
        Transform skulls = Utils.FindDeepChild(Host.Find("ArchievementContainer").transform.GetChild(0), "YelloSkullContainer");
        Assert.Equal(2, skulls.Cast<Transform>().Count(skull => skull.gameObject.activeSelf));
        // Claiming lights a third skull, pays 2,000 dollars and advances the row to the next
        // tier's title.
        Tap("ArchievementItem/btnClaim");
        Assert.Equal(3, skulls.Cast<Transform>().Count(skull => skull.gameObject.activeSelf));
        Assert.Equal(5000 + 2000, PlayerSave.Ins.dollar);
        Assert.Equal("Make 5 purchases", Rows("ArchievementContainer", "Title")[0].Split('"')[1]);
        // The second row is clicked through the Button directly. It pays 4,000 more and hides that
        // row's claim button.
        Utils.FindDeepChild(Host.Find("ArchievementContainer").transform.GetChild(1), "btnClaim").GetComponent<Button>().OnPointerClick(null);
        Assert.Equal(5000 + 2000 + 4000, PlayerSave.Ins.dollar);
        Assert.False(Utils.FindDeepChild(Host.Find("ArchievementContainer").transform.GetChild(1), "btnClaim").gameObject.activeSelf);
        // After the wait, the saved claimed counts are each one higher: 1 becomes 2, and 3 becomes
        // 4.
        Run("wait 0.2");
        Assert.Equal(2, PlayerSave.Load().listArchievement[2].claimedCount);
        Assert.Equal(4, PlayerSave.Load().listArchievement[0].claimedCount);
    }

    [Fact]
    public void InvitesReachAMilestoneWhoseClaimPaysItsGoldOnce()
    {
        Start();
        // The invite screen is opened by its event, then given a moment to build.
        Fire(Constants.ZCEvent.ToInviteFriendScene);
        Run("wait 0.1");
        Shows("Canvas/Screens/InviteFriendScene/Targets/Target2/FriendAmount \"3\"");
        Shows("Canvas/Screens/InviteFriendScene/btnClaim (off)");
        // One invite moves the slider to 0.20. The claim then pays gold (100 to 120), and the
        // button goes off. The first achievement's progress becomes 1.
        Tap("btnInvite");
        Shows("Canvas/Screens/InviteFriendScene/Slider = 0.20");
        Tap("InviteFriendScene/btnClaim");
        Shows("Canvas/TopMenu/Gold \"120\"");
        Shows("Canvas/Screens/InviteFriendScene/RewardGold \"50\"");
        Shows("Canvas/Screens/InviteFriendScene/btnClaim (off)");
        Assert.Equal(1, PlayerSave.Ins.listArchievement[0].process);
        Run("wait 0.2");
        Assert.Equal(1, PlayerSave.Load().claimedInviteFriendsCount);
    }

    [Fact]
    public void InvitingWithoutAConnectionOpensTheNoInternetDialog()
    {
        Start();
        // Going offline after Start matters because Start clears GAME_OFFLINE for every later
        // test.
        System.Environment.SetEnvironmentVariable("GAME_OFFLINE", "1");
        Fire(Constants.ZCEvent.ToInviteFriendScene);
        Run("wait 0.1");
        Tap("btnInvite");
        Shows("DialogOK/Text \"No internet connection\"");
        Assert.Equal(0, PlayerSave.Ins.invitedFriendsCount);
    }

    [Fact]
    public void TheStoreShowsEachBoostsIconPriceAndAmountOrInfinity()
    {
        Start();
        Tap("btnStore");
        // A boost with a finite amount shows "+5" and no infinity icon. NoReload shows its price
        // and the infinity icon in place of an amount.
        Shows("Canvas/Screens/StoreScene/InfinitedBullet/Icon [UI/XaiChung/boost_infinitedbullet]");
        Shows("Canvas/Screens/StoreScene/InfinitedBullet/Amount \"+5\"");
        DoesNotShow("InfinitedBullet/IconInf");
        Shows("Canvas/Screens/StoreScene/NoReload/Price \"200\"");
        Shows("Canvas/Screens/StoreScene/NoReload/IconInf");
        DoesNotShow("NoReload/Amount");
    }
}
