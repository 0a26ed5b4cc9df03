/*
 * Drives the invite-friends panel. Start labels each tier marker from config and wires the invite
 * button, which checks connectivity, initializes the Facebook SDK if needed and opens an app
 * invite. A successful invite is reported to MissionHandler, and the slider and claim button are
 * then recomputed from PlayerSave's invited and claimed counts. Claiming pays the current tier's
 * gold, advances the claimed count, refreshes the top menu, schedules a save and recomputes the
 * panel again.
 */
using Facebook.Unity;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InviteFriendScene : MonoBehaviour
{
    public Transform targets;
    public Slider slider;
    public CText txtRewardGold;
    public Button btnClaim;
    public Button btnInvite;

    void Start()
    {
        List<Configurator.InviteFriendCfg> list = Configurator.Ins.GetListInviteFriendCfg();
        // The config list needs at least one entry per child of targets; child i shows tier i.
        for (int i = 0; i < targets.childCount; i++)
        {
            SetInviteTarget(targets.GetChild(i), list[i]);
        }
        SetSliderAndClaimInfo();
        btnInvite.onClick.AddListener(() =>
        {
            if (!Utils.IsInternetReachable())
            {
                GameUtils.Ins.ShowDialogNoInternetConnection();
                return;
            }
            else
            {
                if (!FB.IsInitialized)
                {
                    // FB.Init calls OnInitFBComplete once initialization finishes, so both
                    // branches reach the invite the same way.
                    FB.Init(OnInitFBComplete);
                }
                else
                {
                    OnInitFBComplete();
                }
            }
        });
    }

    private void Awake()
    {
        // The panel starts hidden; Start runs only when it is first activated.
        gameObject.SetActive(false);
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
        // A result without an error counts as exactly one invited friend.
        if (result.Error == null)
        {
            MissionHandler.Ins.OnInviteFriend(1);
            SetSliderAndClaimInfo();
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
        // Counts recipient ids; a result with no recipients changes nothing.
        int targetFriendCount = 0;

        foreach (string item in result.To)
        {
            ++targetFriendCount;
        }

        if (targetFriendCount > 0)
        {
            MissionHandler.Ins.OnInviteFriend(targetFriendCount);
            SetSliderAndClaimInfo();
        }
    }

    private void SetSliderAndClaimInfo()
    {
        List<Configurator.InviteFriendCfg> listIFCfg = Configurator.Ins.GetListInviteFriendCfg();

        // Clamped so the index stays on the last tier after every tier has been claimed, e.g.
        // three tiers and three claims gives index 2.
        int claimIdx = Mathf.Min(PlayerSave.Ins.claimedInviteFriendsCount, listIFCfg.Count - 1);

        // Progress is measured against the final tier, not the current one: with tiers 5, 10 and
        // 20, eight invites give 0.4, and the value is capped at 1.
        float value = Math.Min((float)PlayerSave.Ins.invitedFriendsCount / listIFCfg[listIFCfg.Count - 1].friendNum, 1f);

        slider.value = value;

        txtRewardGold.SetText(listIFCfg[claimIdx].rewardGold + "", false);

        // True once every tier has been paid; the button then stays disabled with no handler.
        bool claimedFinal = PlayerSave.Ins.claimedInviteFriendsCount >= listIFCfg.Count;
        bool isReachCurrentClaim = PlayerSave.Ins.invitedFriendsCount >= listIFCfg[claimIdx].friendNum;

        if (claimedFinal)
        {
            btnClaim.onClick.RemoveAllListeners();
            btnClaim.interactable = false;
            return;
        }

        if (isReachCurrentClaim)
        {
            btnClaim.interactable = true;
            btnClaim.onClick.RemoveAllListeners();
            // The handler captures claimIdx from this call, and the redraw at its end rebinds the
            // button to the next tier.
            btnClaim.onClick.AddListener(() =>
            {
                ++PlayerSave.Ins.claimedInviteFriendsCount;
                PlayerSave.Ins.AddGold(listIFCfg[claimIdx].rewardGold);
                TopMenu.Ins.UpdateView();
                Controller.Ins.SchedulePlayerSave();
                SetSliderAndClaimInfo();
            });
        }
        else
        {
            btnClaim.interactable = false;
        }
    }

    void SetInviteTarget(Transform transform, Configurator.InviteFriendCfg inviteFriendCfg)
    {
        Utils.FindDeepChild(transform, "FriendAmount").GetComponent<CText>().SetText(inviteFriendCfg.friendNum + "", false);
        Utils.FindDeepChild(transform, "GoldReward").GetComponent<CText>().SetText(inviteFriendCfg.rewardGold + "", false);
    }
}
