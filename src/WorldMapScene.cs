/*
 * Runs the world map screen. On the first Start of the process it updates the daily login streak.
 * Every Start places a level marker for each mission to show and wires the map buttons to fire
 * events or open dialogs. Start also begins a once-per-second refresh of the training counter and
 * registers the in-app purchase callbacks. Each OnEnable refreshes the bouncing exclamation marks
 * on the quest and achievement buttons and subscribes to rank-up events, which OnDisable removes
 * again. Player state is read from and written to PlayerSave.Ins, which is saved after the login
 * update, a purchase or a data reset.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PlayerSaveFile;

public class WorldMapScene : MonoBehaviour
{
    /// <summary>
    /// Static, so it keeps its value across reloads of this scene and the login block below runs
    /// only once per process.
    /// </summary>
    static bool processDailyLogin = true;

	// Use this for initialization
	void Start () {
        if (processDailyLogin)
        {
            processDailyLogin = false;
            // This is yesterday's day-of-year. The end of this block stores today's, so a stored 99
            // on day 100 continues the streak, 100 (same day) changes nothing, and any other value
            // resets it.
            int currentDay = Utils.GetCurrentDayOfYear()-1;
            if (PlayerSave.Ins.lastLoginDay == currentDay)
            {
                PlayerSave.Ins.loginStreak++;
                // The streak wraps around the bonus table. With 7 configured entries, a streak of
                // 7 becomes 8, which is greater than 7, so it restarts at 1.
                int max = Configurator.Ins.GetDailyBonusCfg().Count;
                if (PlayerSave.Ins.loginStreak > max)
                {
                    PlayerSave.Ins.loginStreak = 1;
                }      
                // The login dialog opens here only when the streak continues, not on a reset or a
                // same-day return.
                DialogMan.Ins.CreateDialogDailyLogin();
            }
            else if (PlayerSave.Ins.lastLoginDay != currentDay + 1)
            {
                // Reached when the stored day is neither yesterday nor today. The streak restarts
                // at 1 and no dialog is shown.
                PlayerSave.Ins.loginStreak = 1;
            }
            // Stores today's value rather than currentDay, so tomorrow's comparison against
            // yesterday matches.
            PlayerSave.Ins.lastLoginDay = Utils.GetCurrentDayOfYear();
            PlayerSave.Ins.Save();
            TopMenu.Ins.UpdateView();
        }
        ShowMission();
        Utils.FindDeepChild(transform, "btnWeaponShop").GetComponent<Button>().onClick.AddListener(() => {
            EventManager.fire(Constants.ZCEvent.UI_Click_WeaponShop.ToString(), null);
        });
        Utils.FindDeepChild(transform, "btnStore").GetComponent<Button>().onClick.AddListener(() => {
            EventManager.fire(Constants.ZCEvent.UI_ToStoreScene.ToString(), "gold");
        });
        Button btnQuest = Utils.FindDeepChild(transform, "btnQuest").GetComponent<Button>();
        btnQuest.onClick.AddListener(() => {
            EventManager.fire(Constants.ZCEvent.UI_ToQuestScene.ToString());
        });
        Button btnTraining = Utils.FindDeepChild(transform, "btnTraining").GetComponent<Button>();
        btnTraining.onClick.AddListener(() => {
            EventManager.fire(Constants.ZCEvent.UI_ToTraining.ToString());
        });
        // Starts a loop, because UpdateTrainingCount schedules itself again every second.
        Invoke("UpdateTrainingCount", 1);
        Button btnArchievement = Utils.FindDeepChild(transform, "btnArchievement").GetComponent<Button>();
        btnArchievement.onClick.AddListener(() =>
        {
            EventManager.fire(Constants.ZCEvent.ToArchievement.ToString());
        });
        Utils.FindDeepChild(transform, "btnInviteFriend").GetComponent<Button>().onClick.AddListener(() => {
            EventManager.fire(Constants.ZCEvent.ToInviteFriendScene.ToString());
        });
        Button btnEvent = Utils.FindDeepChild(transform, "btnEvent").GetComponent<Button>();
        btnEvent.onClick.AddListener(() =>{
            DialogMan.Ins.CreateDialogFirstTimeCharge();
        });
        Utils.FindDeepChild(transform, "btnTest").GetComponent<Button>().onClick.AddListener(() => {
            EventManager.fire(Constants.ZCEvent.TestEvent.ToString());
        });
        Utils.FindDeepChild(transform, "btnDailyLogin").GetComponent<Button>().onClick.AddListener(() => {
            DialogMan.Ins.CreateDialogDailyLogin();
        });
        Utils.FindDeepChild(transform, "btnQuickPlay").GetComponent<Button>().onClick.AddListener(() =>
        {
            // Quick play takes the first index in the list and converts it to a level number by
            // adding 1. An empty list makes the button do nothing.
            List<int> levelList = GameUtils.Ins.GetListMissionIdxToShow();
            if(levelList.Count > 0)
            {
                Controller.Ins.SetChooseMapLevel(levelList[0] + 1);
                EventManager.fire(Constants.ZCEvent.OnQuickPlay.ToString(), levelList[0] + 1);
            }
        });
        Transform designerToolBox = Utils.FindDeepChild(transform, "DesignerToolBox");
        Utils.FindDeepChild(designerToolBox, "btnPlay").GetComponent<Button>().onClick.AddListener(() => {
            string levelIdx = Utils.FindDeepChild(designerToolBox, "LevelNum").GetComponent<Text>().text;
            if (levelIdx != string.Empty)
            {
                // Only the empty string is guarded. int.Parse throws a FormatException for any
                // other non-numeric text.
                int level = int.Parse(levelIdx);
                EventManager.fire(Constants.ZCEvent.OnChooseLevel.ToString(), level);
            }
        });
        Utils.FindDeepChild(designerToolBox, "btnResetData").GetComponent<Button>().onClick.AddListener(() =>
        {
            PlayerSave.Ins.Reset();
            PlayerSave.Ins.Save();
            TopMenu.Ins.UpdateView();
        });
        // The promotion appears only when no tutorial is pending, the Controller flag is unset and
        // the player has never charged. Setting the flag stops it from showing again on later
        // Starts.
        if(!TutorialHandler.Ins.IsTutorialAvailable() && !Controller.Ins.showedFirstTimeChargePromotion && !PlayerSave.Ins.chargedFirstTime)
        {
            DialogMan.Ins.CreateDialogFirstTimeCharge();
            Controller.Ins.showedFirstTimeChargePromotion = true;
        }
        if(TutorialHandler.Ins.IsTutorialAvailable()){
			// While a tutorial is available the promotion is skipped and the first-play event is
			// fired instead.
			EventManager.fire(Constants.ZCEvent.FirstTimePlay.ToString(), null, true);
		}
        PrintHelper.instance.HideByName("btnInviteFriend");
        InitIAP();
        PrintHelper.instance.FindAllUI();
	}
	
    public void InitIAP()
    {
        IAP.Ins.setOnPurchasedFailed((string reason) => {
            GameUtils.Ins.ShowDialogChargeError();
        });
        IAP.Ins.setOnPurchasedSuccess((string id) => {
            // The product config is looked up by the purchased id, and its storeAbstractID decides
            // which currency to add.
            InAppConfig cfg = Configurator.Ins.GetProductCfg(id);
            // "cash" is tested first, so an id containing both words only adds dollars. An id
            // containing neither adds nothing but still refreshes the top menu.
            if (cfg.storeAbstractID.Contains("cash"))
            {
                MissionHandler.Ins.OnCompleteIAPPurchase();
                EventManager.fire(Constants.ZCEvent.OnChargedSuccess.ToString());
                PlayerSave.Ins.AddDollar(cfg.amount);
                PlayerSave.Ins.Save();
            }else if (cfg.storeAbstractID.Contains("gold"))
            {
                EventManager.fire(Constants.ZCEvent.OnChargedSuccess.ToString());
                MissionHandler.Ins.OnCompleteIAPPurchase();
                PlayerSave.Ins.AddGold(cfg.amount);
                PlayerSave.Ins.Save();
            }
            TopMenu.Ins.UpdateView();
        });
    }
    void OnEnable()
    {
        // Red dot
        Button btnQuest = Utils.FindDeepChild(transform, "btnQuest").GetComponent<Button>();
        GameObject redDotQuest = Utils.FindDeepChild(btnQuest.transform, "ExclamationMark").gameObject;
        // Cancels any bounce loop already attached to the mark, so repeated enables do not stack
        // extra 2-second callbacks.
        LeanTween.cancel(redDotQuest);
        if (IsQuestRedDotAvailable())
        {
            redDotQuest.SetActive(true);
            BounceExclamationMark(redDotQuest);
        }
        else
        {
            redDotQuest.SetActive(false);
        }
        Button btnArchievement = Utils.FindDeepChild(transform, "btnArchievement").GetComponent<Button>();
        GameObject redDotArchivement = Utils.FindDeepChild(btnArchievement.transform, "ExclamationMark").gameObject;
        LeanTween.cancel(redDotArchivement);
        if (IsArchievementRedDotAvailable())
        {
            redDotArchivement.SetActive(true);
            BounceExclamationMark(redDotArchivement);
        }
        else
        {
            redDotArchivement.SetActive(false);
        }
        // Registering only when absent keeps repeated enables from adding ShowRankUp twice.
        // OnDisable removes it.
        EventManager.registerIfNotRegister(Constants.ZCEvent.RankUp.ToString(), ShowRankUp);
        ShowAd();
    }

    void ShowAd()
    {
        Debug.Log("+++ Map.ShowAd");
        AdVedioCallBack.Instance.DoDelay("10");
    }

    void OnDisable()
    {
        EventManager.removeListener(Constants.ZCEvent.RankUp.ToString(), ShowRankUp);
    }
    void ShowRankUp(object data)
    {
        // Unboxing needs a boxed int. Any other payload type throws an InvalidCastException.
        int rank = (int)data;
        DialogOK dialog = DialogMan.Ins.CreateOKDialog();
        dialog.SetText("Congratulation you have reached rank {0}", rank + string.Empty);
    }

    void BounceExclamationMark(GameObject go)
    {
        // Ends the bounce loop once the mark is destroyed or hidden.
        if (go == null || !go.activeSelf)
        {
            return;
        }
        Fx.SetBounce(go);
        // Re-arms itself every 2 seconds. The callback is tied to go, so LeanTween.cancel in
        // OnEnable stops it.
        LeanTween.delayedCall(go, 2, () => {
            BounceExclamationMark(go);
        });
    }
    void ShowMission()
    {
        
        List<int> missionToShow = GameUtils.Ins.GetListMissionIdxToShow();
        foreach (int mapIdx in missionToShow)
        {
            // Map data and LevelChoose use 1-based numbers, while the list holds 0-based indices.
            // Index 0 loads map 1 and places its marker under the child "P_" plus that map's name.
            MapDataParser.Map mapData = Configurator.Ins.GetMapData(mapIdx + 1);
            string posName = mapData.mapName;
            Transform myPosition = Utils.FindDeepChild(transform, "P_" + posName);
            GameObject prefab = ResourceLoader.Ins.GetMiscResource(Constants.ZCResName.LevelChoose.ToString())as GameObject;
            LevelChoose levelChoose = GameObject.Instantiate(prefab).GetComponent<LevelChoose>();
            levelChoose.Init(mapIdx + 1);
            levelChoose.transform.SetParent(myPosition);
            levelChoose.transform.localScale = Vector3.one;
            levelChoose.transform.position = Vector3.zero;
            // Applied after parenting, so it offsets the marker 26 units below its anchor in the
            // anchor's space.
            levelChoose.GetComponent<RectTransform>().localPosition = new Vector3(0,-26,0);
        }
    }
    void UpdateTrainingCount()
    {
        // Unity's overloaded == treats a destroyed component as null, so the loop stops instead of
        // touching a destroyed transform.
        if (this == null)
        {
            return;
        }
        // Remaining sessions equal the configured maximum minus recorded milestones. For example,
        // a maximum of 5 with 2 milestones shows "3".
        int count = Configurator.Ins.GetMaxTrainingCount() - PlayerSave.Ins.listTrainingMileStone.Count;
        Utils.FindDeepChild(transform, "TrainingCount").GetComponent<CText>().SetText(count+string.Empty);
        Invoke("UpdateTrainingCount", 1);
    }
    bool IsQuestRedDotAvailable()
    {
        List<QuestModel> questModels = MissionHandler.Ins.GetPlayerQuest();
        foreach(QuestModel model in questModels)
        {
            // Returns on the first finished but unclaimed quest. An empty quest list gives false.
            if (GameUtils.Ins.IsQuestFinishedButNotClaimed(model))
            {
                return true;
            }
        }
        return false;
    }
    bool IsArchievementRedDotAvailable()
    {
        List<Configurator.ArchievementCfg> archievementCfgs = Configurator.Ins.GetListArchievementCfg();
        foreach(Configurator.ArchievementCfg cfg in archievementCfgs){
            // Returns on the first completed but unclaimed achievement. An empty config list gives
            // false.
            if (GameUtils.Ins.IsArchievementCompleteAndNotClaimed(cfg))
            {
                return true;
            }
        }
        return false;
    }
}
