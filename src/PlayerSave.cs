using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using PlayerSaveFile;

/// <summary>The player's progress, read from the data folder at first use and written by Save.</summary>
public class PlayerSave
{
    public class ArchievementSave
    {
        public int claimedCount;
        public int process;
    }

    private const string FileName = "PlayerSave.json";
    public static PlayerSave Ins = Load();

    public long dollar;
    public int gold;
    public int rank;
    public List<GunSave> listGunSave;
    /// <summary>Stars of each map in map order; 0 is not completed.</summary>
    public List<int> listMapStar;
    public List<QuestModel> listQuest;
    public List<ArchievementSave> listArchievement;
    /// <summary>Unix seconds of each training started within the cooldown.</summary>
    public List<long> listTrainingTime;
    public int lastLoginDay;
    public int loginStreak;
    public int dailyBonusClaimDay;
    public int claimAllDailyQuestDay;
    public int invitedFriendsCount;
    public int claimedInviteFriendsCount;
    public bool chargedFirstTime;

    /// <summary>The trainings still cooling down; older ones drop out as they are read.</summary>
    [JsonIgnore]
    public List<long> listTrainingMileStone
    {
        get
        {
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            listTrainingTime.RemoveAll(t => now - t >= Configurator.Ins.trainingCooldownSeconds);
            return listTrainingTime;
        }
    }

    public static PlayerSave Load()
    {
        PlayerSave save = SaveFile.Read<PlayerSave>(FileName);
        if (save == null)
        {
            save = new PlayerSave();
            save.Reset();
        }
        return save;
    }

    public void Save()
    {
        SaveFile.Write(FileName, this);
    }

    /// <summary>A new player: rank 1, some money, and the Glock equipped with bullets.</summary>
    public void Reset()
    {
        dollar = 5000;
        gold = 100;
        rank = 1;
        listGunSave = new List<GunSave> { new GunSave(Constants.ZCGun.Glock, true, 0, 60) };
        listMapStar = new List<int>();
        listQuest = JsonConvert.DeserializeObject<List<QuestModel>>(JsonConvert.SerializeObject(Configurator.Ins.quests));
        listArchievement = new List<ArchievementSave>();
        listTrainingTime = new List<long>();
        lastLoginDay = loginStreak = dailyBonusClaimDay = claimAllDailyQuestDay = 0;
        invitedFriendsCount = claimedInviteFriendsCount = 0;
        chargedFirstTime = false;
    }

    public void AddDollar(long amount)
    {
        dollar += amount;
    }

    public void AddGold(int amount)
    {
        gold += amount;
    }

    public void SubDollar(long amount)
    {
        dollar -= amount;
    }

    public bool AffordableDollar(long amount)
    {
        return dollar >= amount;
    }

    public GunSave GetGunSave(Constants.ZCGun gun)
    {
        return listGunSave.Find(g => g.gunName == gun);
    }

    public List<GunSave> GetListGunSave()
    {
        return listGunSave;
    }

    public int GetRank()
    {
        return rank;
    }
}
