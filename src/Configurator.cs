/*
 * Json.NET parses the Config text resource into the single Ins instance when the class is first
 * used, and the maps field initializer parses the MapData text through MapDataParser.Parse. The
 * getters hand out the parsed lists and values themselves, so callers share them and any change a
 * caller makes is seen by all. The lookups by gun or product id use List.Find, which gives the
 * type's default when nothing matches.
 */
using System.Collections.Generic;
using Assets.Scripts.GameCore.ShopScene;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>The game's settings, read from Resources/Config and Resources/MapData.</summary>
public class Configurator
{
    public class ArchievementCfg
    {
        public LanString title;
        public Constants.QuestType questType;
        public int[] targets;
        public int[] rewardDollar;
    }

    public class InviteFriendCfg
    {
        public int friendNum;
        public int rewardGold;
    }

    public static readonly Configurator Ins = JsonConvert.DeserializeObject<Configurator>(ResourceLoader.Ins.Load<TextAsset>("Config").text);

    public List<MapDataParser.Map> maps = MapDataParser.Parse(ResourceLoader.Ins.Load<TextAsset>("MapData").text);
    public List<GunConfigurator> guns;
    public Dictionary<Constants.BoostItem, BoostItemInfo> boosts;
    public List<InAppConfig> products;
    public List<QuestModel> quests;
    public List<ArchievementCfg> archievements;
    public List<InviteFriendCfg> inviteFriends;
    public List<int> dailyBonusGold;
    public int maxTrainingCount;
    public int trainingCooldownSeconds;
    public int rewardDollarPerDummy;
    public int dailyQuestClaimCount;
    public int claimAllDailyQuestRewardGold;

    public MapDataParser.Map GetMapData(int level)
    {
        // Levels are one-based: level 1 reads maps[0]. Level 0, or a level past the count, throws.
        return maps[level - 1];
    }

    public List<GunConfigurator> GetListGunConfig()
    {
        return guns;
    }

    public GunConfigurator GetGunConfig(Constants.ZCGun gun)
    {
        return guns.Find(g => g.gunName == gun);
    }

    public BoostItemInfo GetBoostItem(Constants.BoostItem item)
    {
        // The dictionary indexer throws KeyNotFoundException for a boost missing from the config.
        return boosts[item];
    }

    public InAppConfig GetProductCfg(string id)
    {
        return products.Find(p => p.storeAbstractID == id);
    }

    public List<ArchievementCfg> GetListArchievementCfg()
    {
        return archievements;
    }

    public List<InviteFriendCfg> GetListInviteFriendCfg()
    {
        return inviteFriends;
    }

    /// <summary>The gold paid on each day of a login streak.</summary>
    public List<int> GetDailyBonusCfg()
    {
        return dailyBonusGold;
    }

    public int GetMaxTrainingCount()
    {
        return maxTrainingCount;
    }

    public int GetRewardDollarForShotDummy(int dummyShoted)
    {
        // Pays linearly: 5 dummies at a rewardDollarPerDummy of 20 gives 100.
        return dummyShoted * rewardDollarPerDummy;
    }

    public int GetDailyQuestClaimCount()
    {
        return dailyQuestClaimCount;
    }

    public int GetClaimAllDailyQuestRewardGold()
    {
        return claimAllDailyQuestRewardGold;
    }
}
