using System.Collections.Generic;

public class GameUtils
{
    public static readonly GameUtils Ins = new GameUtils();
    /// <summary>True while the weapon shop is open.</summary>
    public static bool dialogFlag;
    /// <summary>Asks the weapon shop to redraw its buy-now label on the next frame.</summary>
    public static bool refreshFlag;

    public void ShowDialogNoInternetConnection()
    {
        DialogMan.Ins.CreateOKDialog().SetText("No internet connection");
    }

    public void ShowDialogChargeError()
    {
        DialogMan.Ins.CreateOKDialog().SetText("The purchase was not completed");
    }

    public void ShowDialogInsufficientMoney(bool useDollar)
    {
        DialogMan.Ins.CreateOKDialog().SetText("Not enough {0}", useDollar ? "dollars" : "gold");
    }

    /// <summary>The zero-based indices of the maps not completed yet, in map order.</summary>
    public List<int> GetListMissionIdxToShow()
    {
        List<int> stars = PlayerSave.Ins.listMapStar;
        List<int> result = new List<int>();
        for (int i = 0; i < Configurator.Ins.maps.Count; i++)
        {
            if (i >= stars.Count || stars[i] == 0)
            {
                result.Add(i);
            }
        }
        return result;
    }

    public bool IsQuestFinishedButNotClaimed(QuestModel quest)
    {
        return quest.currentCount >= quest.countRequire && !IsQuestClaimed(quest);
    }

    public bool IsQuestClaimed(QuestModel quest)
    {
        return quest.claimDay == Utils.GetCurrentDayOfYear();
    }

    /// <summary>The player's progress on an achievement, kept at the achievement's place in the config.</summary>
    public PlayerSave.ArchievementSave GetPlayerArchievement(Configurator.ArchievementCfg cfg)
    {
        int index = Configurator.Ins.GetListArchievementCfg().IndexOf(cfg);
        List<PlayerSave.ArchievementSave> saves = PlayerSave.Ins.listArchievement;
        while (saves.Count <= index)
        {
            saves.Add(new PlayerSave.ArchievementSave());
        }
        return saves[index];
    }

    /// <summary>Four claims at most, one per tier; the screen hides the claim button once IsArchievementClaimed holds.</summary>
    public bool IsArchievementCompleteAndNotClaimed(Configurator.ArchievementCfg cfg)
    {
        PlayerSave.ArchievementSave save = GetPlayerArchievement(cfg);
        return !IsArchievementClaimed(cfg) && save.process >= cfg.targets[save.claimedCount];
    }

    public bool IsArchievementClaimed(Configurator.ArchievementCfg cfg)
    {
        return GetPlayerArchievement(cfg).claimedCount >= 4;
    }
}
