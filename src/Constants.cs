/// <summary>
/// Groups the game's enums. EventManager receives ZCEvent names as strings through ToString, so
/// renaming a member changes the event name that is fired and listened on. Host builds one store
/// row per BoostItem name and one shop model per ZCGun value, None included, and Configurator keys
/// boosts by BoostItem.
/// </summary>
public class Constants
{
    public enum ZCSound
    {
        MainTheme2,
        FemaleCilivianGetHit,
        ChooseWeapon
    }

    public enum ZCEvent
    {
        UI_Click_WeaponShop,
        UI_ToStoreScene,
        UI_ToQuestScene,
        UI_ToTraining,
        ToArchievement,
        ToInviteFriendScene,
        TestEvent,
        FirstTimePlay,
        OnQuickPlay,
        OnChooseLevel,
        UI_Click_MissionInfo_Accept,
        UI_Click_Fight,
        UI_Click_GunInShop,
        OnChargedSuccess,
        RankUp,
        OnBiaGetHit,
        OnBiaShowedDown
    }

    public enum MissionType
    {
        ShootDummy
    }

    public enum BoostItem
    {
        InfinitedBullet,
        NoReload
    }

    public enum ZCGun
    {
        None,
        Glock,
        Uzi,
        AK47,
        M4A1
    }

    public enum MoneyType
    {
        Cash,
        Gold
    }

    public enum QuestType
    {
        InviteFriends,
        UpgradeWeapon,
        Charge,
        PlayTraining,
        WinMission,
        DismemberLeg,
        DismemberArm,
        UseGrenade,
        UseMedkit
    }

    public enum ZCResName
    {
        LevelChoose,
        GunInShop
    }
}
