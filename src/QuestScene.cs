/*
 * Rebuilds the daily quest list whenever the panel is enabled, and also after each claim or
 * successful invite by calling OnEnable directly. Quests from MissionHandler are ordered ready to
 * claim first, then in progress, then claimed. Each row shows the name, progress, a cash or gold
 * reward and one button whose label and handler depend on state: Claimed, Claim or Go. Go either
 * fires the EventManager event that opens the screen advancing that quest type or starts a
 * Facebook invite. A separate claim-all button pays a fixed gold bonus once per day after enough
 * quests were claimed that day.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;

public class QuestScene : MonoBehaviour
{
    public Transform questContainer;
    public Button btnClaimAllQuest;
    public CText completeDailyQuestReward;

    void OnEnable()
    {
        Debug.Log("+++ QuestScene");
        AdVedioCallBack.Instance.DoDelay("16");
        // Destroy is deferred to the end of the frame, so when a click calls OnEnable again, the
        // old rows remain children alongside the new ones until then.
        foreach (Transform item in questContainer)
        {
            Destroy(item.gameObject);
        }
        // The bonus amount is shown even while the claim-all button is disabled.
        completeDailyQuestReward.SetText(Configurator.Ins.GetClaimAllDailyQuestRewardGold() + "", false);

        List<QuestModel> questModels = MissionHandler.Ins.GetPlayerQuest();
        // Copied so the removals below leave MissionHandler's list untouched.
        List<QuestModel> questModelsShortList = new List<QuestModel>(questModels);
        List<QuestModel> claimedQuest = new List<QuestModel>();
        List<QuestModel> doingClaimedQuest = new List<QuestModel>();

        // The backward walk keeps RemoveAt from skipping entries, so the pulled-out groups come
        // out in reverse order of the source list.
        for (int i = questModelsShortList.Count - 1; i >= 0; i--)
        {
            QuestModel qm = questModelsShortList[i];
            if (GameUtils.Ins.IsQuestFinishedButNotClaimed(qm))
            {
                //Move this quest to first element in list
                claimedQuest.Add(qm);
                questModelsShortList.RemoveAt(i);
            }
            else
            {
                if (GameUtils.Ins.IsQuestClaimed(qm))
                {
                    doingClaimedQuest.Add(qm);
                    questModelsShortList.RemoveAt(i);
                }
            }
        }

        // Result: finished but unclaimed first, then the remaining quests in source order, then
        // the claimed ones.
        claimedQuest.AddRange(questModelsShortList);
        claimedQuest.AddRange(doingClaimedQuest);

        for (int i = 0; i < claimedQuest.Count; i++)
        {
            QuestModel iQuestModel = claimedQuest[i];
            // The prefab is loaded on every iteration, once per row.
            GameObject item = Instantiate(ResourceLoader.Ins.Load<UnityEngine.Object>("UI/QuestItem", true)) as GameObject;
            item.transform.SetParent(questContainer);
            item.transform.localPosition = Vector3.zero;
            item.transform.localScale = Vector3.one;
            Utils.FindDeepChild(item.transform, "Title").GetComponent<CText>().SetText(iQuestModel.questName, true);
            Utils.FindDeepChild(item.transform, "Count").GetComponent<CText>().SetText("(" + iQuestModel.currentCount + "/" + iQuestModel.countRequire + ")", false);
            CText txtAmount = Utils.FindDeepChild(item.transform, "Amount").GetComponent<CText>();
            Image imgIcon = Utils.FindDeepChild(item.transform, "Icon").GetComponent<Image>();
            // The dollar reward wins when both rewards are positive; if neither is, the amount and
            // icon keep the prefab's state.
            if (iQuestModel.rewardDollar > 0)
            {
                txtAmount.SetText(iQuestModel.rewardDollar + "", true);
                imgIcon.sprite = ResourceLoader.Ins.Load<Sprite>("UI/XaiChung/" + Mapping.GetMoneySpriteName(Constants.MoneyType.Cash));
            }
            else
            {
                if (iQuestModel.rewardGold > 0)
                {
                    txtAmount.SetText(iQuestModel.rewardGold + "", true);
                    imgIcon.sprite = ResourceLoader.Ins.Load<Sprite>("UI/XaiChung/" + Mapping.GetMoneySpriteName(Constants.MoneyType.Gold));
                }
            }
            Button btnClaim = Utils.FindDeepChild(item.transform, "btnClaim").GetComponent<Button>();
            CText claimTxt = Utils.FindDeepChild(btnClaim.transform, "CText").GetComponent<CText>();

            // A quest shows Claimed only on the day of year stored at claim time; on the next day
            // its counts decide between Claim and Go again.
            if (iQuestModel.claimDay == Utils.GetCurrentDayOfYear())
            {
                claimTxt.SetText("Claimed", true);
                btnClaim.interactable = false;
            }
            else
            {
                // For example, 3 of 3 shows Claim and 2 of 3 shows Go.
                if (iQuestModel.currentCount >= iQuestModel.countRequire)
                {
                    claimTxt.SetText("Claim", true);
                    btnClaim.onClick.RemoveAllListeners();
                    // iQuestModel is declared inside the loop, so each lambda keeps its own quest.
                    btnClaim.onClick.AddListener(() => { OnClickClaim(iQuestModel); });
                }
                else
                {
                    //Show Go Button
                    claimTxt.SetText("Go", true);
                    btnClaim.onClick.RemoveAllListeners();
                    btnClaim.onClick.AddListener(() => { OnClickGo(iQuestModel); });
                }
            }
        }
        // Runs after the rows are built, so the claim-all button reflects today's claims.
        CheckAllDailyQuestClaimable();
    }

    private void OnClickGo(QuestModel iQuestModel)
    {
        if (iQuestModel.questType == Constants.QuestType.InviteFriends)
        {
            if (!FB.IsInitialized)
            {
                FB.Init(OnInitFBComplete);
            }
            else
            {
                OnInitFBComplete();
            }
        }
        else
        {
            // Each of these quest types advances by playing a mission.
            if (iQuestModel.questType == Constants.QuestType.WinMission ||
                iQuestModel.questType == Constants.QuestType.DismemberLeg ||
                iQuestModel.questType == Constants.QuestType.DismemberArm ||
                iQuestModel.questType == Constants.QuestType.UseGrenade ||
                iQuestModel.questType == Constants.QuestType.UseMedkit)
            {
                //Open Any Mission Not complete
                List<int> missionIndexHaveStar0 = GameUtils.Ins.GetListMissionIdxToShow();
                // When no mission index is returned, Go does nothing.
                if (missionIndexHaveStar0.Count > 0)
                {
                    // The level number is the index plus one, e.g. index 0 opens level 1; the same
                    // number goes to SetChooseMapLevel and to the OnChooseLevel event.
                    Controller.Ins.SetChooseMapLevel(missionIndexHaveStar0[0] + 1);
                    EventManager.fire(Constants.ZCEvent.OnChooseLevel.ToString(), missionIndexHaveStar0[0] + 1);
                }
            }
            else
            {
                if (iQuestModel.questType == Constants.QuestType.PlayTraining)
                {
                    EventManager.fire(Constants.ZCEvent.UI_ToTraining.ToString());
                }
                else
                {
                    if (iQuestModel.questType == Constants.QuestType.Charge)
                    {
                        // Charge opens the store on its Gold page; quest types not listed in this
                        // chain leave Go without effect.
                        EventManager.fire(Constants.ZCEvent.UI_ToStoreScene.ToString(), "Gold");
                    }
                    else
                    {
                        if (iQuestModel.questType == Constants.QuestType.UpgradeWeapon)
                        {
                            EventManager.fire(Constants.ZCEvent.UI_Click_WeaponShop.ToString());
                        }
                    }
                }
            }
        }
    }

    private void OnInitFBComplete()
    {
        FB.Mobile.AppInvite(
            new Uri("https://fb.me/YOUR_APP_LINK_ID"),
            null,
            AppInviteResult);
    }

    private void AppInviteResult(IAppInviteResult result)
    {
        if (result.Error == null)
        {
            MissionHandler.Ins.OnInviteFriend(1);
            // Rebuilds the whole list so the invite quest's new count appears.
            OnEnable();
        }
    }

    void HandleResult(IAppRequestResult result)
    {
        if (result == null)
        {
            Debug.LogError("error result null");
            return;
        }
        if (!String.IsNullOrEmpty(result.Error))
        {
            Debug.LogError(result.Error);
            return;
        }
        if (result.Cancelled)
        {
            Debug.Log("user canceled : " + result.RawResult);
            return;
        }
        int targetFriendCount = 0;

        // Counts recipient ids; only a positive count is reported.
        foreach (string item in result.To)
        {
            ++targetFriendCount;
        }

        if (targetFriendCount > 0)
        {
            MissionHandler.Ins.OnInviteFriend(targetFriendCount);
            OnEnable();
        }
    }

    private void OnClickClaim(QuestModel questModel)
    {
        // Rewards at or below zero are paid as zero, so a dollar-only quest adds 0 gold.
        PlayerSave.Ins.AddGold(questModel.rewardGold <= 0 ? 0 : questModel.rewardGold);
        PlayerSave.Ins.AddDollar(questModel.rewardDollar <= 0 ? 0 : questModel.rewardDollar);
        // Stamping today's day of year makes the row show Claimed until the day changes.
        questModel.claimDay = Utils.GetCurrentDayOfYear();
        TopMenu.Ins.UpdateView();
        // Saves immediately rather than scheduling, then rebuilds the list so the row shows
        // Claimed and the claim-all check runs again.
        PlayerSave.Ins.Save();
        OnEnable();
    }

    private void CheckAllDailyQuestClaimable()
    {
        int curDay = Utils.GetCurrentDayOfYear();
        // Claim-all pays once per day of year; after that the button stays disabled until the day
        // changes.
        if (PlayerSave.Ins.claimAllDailyQuestDay == curDay)
        {
            btnClaimAllQuest.interactable = false;
            return;
        }
        List<QuestModel> questModels = MissionHandler.Ins.GetPlayerQuest();
        int claimedCount = 0;
        foreach (QuestModel qm in questModels)
        {
            // Only quests claimed today count toward the threshold.
            if (qm.claimDay == curDay)
            {
                ++claimedCount;
            }
        }
        // For example, a threshold of 3 with three quests claimed today enables the button.
        if (claimedCount >= Configurator.Ins.GetDailyQuestClaimCount())
        {
            btnClaimAllQuest.interactable = true;
            btnClaimAllQuest.onClick.RemoveAllListeners();
            btnClaimAllQuest.onClick.AddListener(() =>
            {
                int rewardGold = Configurator.Ins.GetClaimAllDailyQuestRewardGold();
                // Disabled on click so a second click cannot pay again.
                btnClaimAllQuest.interactable = false;
                // curDay is the day captured when the handler was bound, not the day of the click.
                PlayerSave.Ins.claimAllDailyQuestDay = curDay;
                PlayerSave.Ins.AddGold(rewardGold);
                PlayerSave.Ins.Save();
            });
        }
        else
        {
            btnClaimAllQuest.onClick.RemoveAllListeners();
            btnClaimAllQuest.interactable = false;
        }
    }
}
