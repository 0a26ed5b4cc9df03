/*
 * Counts a player action toward every saved quest and every configured achievement with the same
 * quest type, then saves. OnInviteFriend also raises the saved invite total. The instance keeps no
 * state of its own; the counts live in PlayerSave.
 */
using System.Collections.Generic;

/// <summary>Counts the player's actions toward the quests and achievements of that kind.</summary>
public class MissionHandler
{
    public static readonly MissionHandler Ins = new MissionHandler();

    public List<QuestModel> GetPlayerQuest()
    {
        return PlayerSave.Ins.listQuest;
    }

    public void OnInviteFriend(int count)
    {
        PlayerSave.Ins.invitedFriendsCount += count;
        AddProgress(Constants.QuestType.InviteFriends, count);
    }

    public void UpgradeWeapon()
    {
        AddProgress(Constants.QuestType.UpgradeWeapon, 1);
    }

    public void OnCompleteIAPPurchase()
    {
        AddProgress(Constants.QuestType.Charge, 1);
    }

    private void AddProgress(Constants.QuestType type, int count)
    {
        foreach (QuestModel quest in GetPlayerQuest())
        {
            if (quest.questType == type)
            {
                quest.currentCount += count;
            }
        }
        foreach (Configurator.ArchievementCfg cfg in Configurator.Ins.GetListArchievementCfg())
        {
            if (cfg.questType == type)
            {
                GameUtils.Ins.GetPlayerArchievement(cfg).process += count;
            }
        }
        // Writing once per action, after both loops, keeps the quest and achievement counts on
        // disk together.
        PlayerSave.Ins.Save();
    }
}
