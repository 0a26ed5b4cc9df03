using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// One for the whole run: opens the screen that each UI event names, starts trainings and
/// missions, and saves the player when asked. The copy that a reloaded Menu scene brings removes
/// itself.
/// </summary>
public class Controller : MonoBehaviour
{
    public static Controller Ins;
    public bool showedFirstTimeChargePromotion;
    /// <summary>The map of the mission being played.</summary>
    public MapDataParser.Map playingMap;
    private int chooseMapLevel;

    void Awake()
    {
        if (Ins != null)
        {
            Destroy(gameObject);
            return;
        }
        Ins = this;
        DontDestroyOnLoad(gameObject);
        Register(Constants.ZCEvent.UI_Click_WeaponShop, _ => Open("WeaponShopScene"));
        Register(Constants.ZCEvent.UI_ToQuestScene, _ => Open("QuestScene"));
        Register(Constants.ZCEvent.ToArchievement, _ => Open("ArchievementScene"));
        Register(Constants.ZCEvent.ToInviteFriendScene, _ => Open("InviteFriendScene"));
        Register(Constants.ZCEvent.UI_ToStoreScene, _ =>
        {
            Transform store = Open("StoreScene");
            foreach (Constants.BoostItem item in Enum.GetValues(typeof(Constants.BoostItem)))
            {
                Utils.FindDeepChild(store, item.ToString()).GetComponent<StoreBoost>().SetBoost(item);
            }
        });
        Register(Constants.ZCEvent.OnChooseLevel, OpenMissionInfo);
        Register(Constants.ZCEvent.OnQuickPlay, OpenMissionInfo);
        Register(Constants.ZCEvent.UI_Click_MissionInfo_Accept, map => StartMission((MapDataParser.Map)map));
        Register(Constants.ZCEvent.UI_Click_Fight, _ => StartMission(Configurator.Ins.GetMapData(chooseMapLevel)));
        Register(Constants.ZCEvent.UI_ToTraining, _ => StartTraining());
        Register(Constants.ZCEvent.OnChargedSuccess, _ => PlayerSave.Ins.chargedFirstTime = true);
    }

    public void SetChooseMapLevel(int level)
    {
        chooseMapLevel = level;
    }

    /// <summary>Saves once, soon after, however often it is called.</summary>
    public void SchedulePlayerSave()
    {
        CancelInvoke("SavePlayer");
        Invoke("SavePlayer", 0.1f);
    }

    private void SavePlayer()
    {
        PlayerSave.Ins.Save();
    }

    private void Register(Constants.ZCEvent zcEvent, Action<object> listener)
    {
        EventManager.registerIfNotRegister(zcEvent.ToString(), listener);
    }

    /// <summary>Shows the named screen of the Menu scene and hides the others.</summary>
    private Transform Open(string screenName)
    {
        Transform screens = GameObject.Find("Screens").transform;
        foreach (Transform screen in screens)
        {
            screen.gameObject.SetActive(screen.name == screenName);
        }
        return screens.Find(screenName);
    }

    private void OpenMissionInfo(object level)
    {
        chooseMapLevel = (int)level;
        Open("MissionInfoScene").GetComponent<MissionInfoScene>().Init(Configurator.Ins.GetMapData(chooseMapLevel));
    }

    private void StartMission(MapDataParser.Map map)
    {
        playingMap = map;
        SceneManager.LoadScene("Mission");
    }

    /// <summary>Starts a training while the count allows and records when it started.</summary>
    private void StartTraining()
    {
        if (PlayerSave.Ins.listTrainingMileStone.Count >= Configurator.Ins.GetMaxTrainingCount())
        {
            DialogMan.Ins.CreateOKDialog().SetText("No training left. Come back later!");
            return;
        }
        PlayerSave.Ins.listTrainingMileStone.Add(DateTimeOffset.UtcNow.ToUnixTimeSeconds());
        PlayerSave.Ins.Save();
        SceneManager.LoadScene("Training");
    }
}
