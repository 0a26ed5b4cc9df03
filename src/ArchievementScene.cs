/*
 * Builds the achievement list each time the panel is enabled. Old rows are destroyed, and the
 * configured achievements are sorted into three groups: ready to claim, in progress and fully
 * claimed. One prefab row is created per achievement in that order. SetArchievementInfo fills each
 * row from the player's saved progress, and a claim click pays the tier reward, bumps the claimed
 * count, schedules a save and redraws only that row.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ArchievementScene : MonoBehaviour
{
    public Transform archievementContainer;

    void OnEnable()
    {
        Debug.Log("+++ AchievementScene");
        AdVedioCallBack.Instance.DoDelay("15");
        // Destroy is deferred to the end of the frame, so the children stay in the container while
        // this loop walks them.
        foreach (Transform item in archievementContainer)
        {
            Destroy(item.gameObject);
        }
        List<Configurator.ArchievementCfg> listArchievement = Configurator.Ins.GetListArchievementCfg();
        // Copied so the removals below leave the list returned by the configurator untouched.
        List<Configurator.ArchievementCfg> listArchievement2 = new List<Configurator.ArchievementCfg>(listArchievement);
        List<Configurator.ArchievementCfg> claimedArchievement = new List<Configurator.ArchievementCfg>();
        List<Configurator.ArchievementCfg> doingClaimedArchievement = new List<Configurator.ArchievementCfg>();

        // Walking backward lets RemoveAt run without skipping the next element; both pulled-out
        // groups therefore end up in reverse config order, e.g. A, B, C all ready to claim gives
        // C, B, A.
        for (int i = listArchievement2.Count - 1; i >= 0; i--)
        {
            Configurator.ArchievementCfg cfg = listArchievement2[i];
            if (GameUtils.Ins.IsArchievementCompleteAndNotClaimed(cfg))
            {
                //Move this quest to first element in list
                claimedArchievement.Add(cfg);
                listArchievement2.RemoveAt(i);
            }
            else
            {
                if (GameUtils.Ins.IsArchievementClaimed(cfg))
                {
                    doingClaimedArchievement.Add(cfg);
                    listArchievement2.RemoveAt(i);
                }
            }
        }

        // Final order is ready to claim, then the remaining in-progress entries in config order,
        // then the claimed ones.
        claimedArchievement.AddRange(listArchievement2);
        claimedArchievement.AddRange(doingClaimedArchievement);

        UnityEngine.Object archievementPrefab = ResourceLoader.Ins.Load<UnityEngine.Object>("UI/ArchievementItem", false);
        foreach (Configurator.ArchievementCfg iCfg in claimedArchievement)
        {
            GameObject archievementGo = Instantiate(archievementPrefab) as GameObject;
            archievementGo.transform.SetParent(archievementContainer);
            archievementGo.transform.localPosition = Vector3.zero;
            archievementGo.transform.localScale = Vector3.one;
            SetArchievementInfo(archievementGo.transform, iCfg);
        }
    }

    private void SetArchievementInfo(Transform ar, Configurator.ArchievementCfg cfg)
    {
        PlayerSave.ArchievementSave playerArchieve = GameUtils.Ins.GetPlayerArchievement(cfg);
        // For example, claimedCount 1 lights two skulls: the tier already claimed plus the one
        // being worked on.
        int completingLevel = playerArchieve.claimedCount + 1;

        //Set Star 
        int index = 0;
        // Activates the first completingLevel children in order; the rest keep the prefab's state.
        foreach (Transform skull in Utils.FindDeepChild(ar, "YelloSkullContainer").transform)
        {
            if (index < completingLevel)
            {
                ++index;
                skull.gameObject.SetActive(true);
            }
            else
            {
                break;
            }
        }


        // Tier index into targets and rewardDollar, held at 3 so claimedCount 5 still reads the
        // fourth entry.
        int targetDone = Mathf.Min(playerArchieve.claimedCount, 3);


        Utils.FindDeepChild(ar, "Title").GetComponent<CText>().SetText(cfg.title, cfg.targets[targetDone] + "");

        Utils.FindDeepChild(ar, "Price").GetComponent<CText>().SetText(cfg.rewardDollar[targetDone] + "", true);
        // Fraction of the current tier's target, e.g. process 30 toward target 50 gives 0.6; the
        // float cast avoids integer division.
        float expValue = (float)playerArchieve.process / cfg.targets[targetDone];

        //Set Slider
        Utils.FindDeepChild(ar, "Slider").GetComponent<Slider>().value = expValue;

        //Set Claim Button
        Button btnClaim = Utils.FindDeepChild(ar, "btnClaim").GetComponent<Button>();

        // After the fourth claim the button hides. The clamp above keeps the display on the last tier.
        if (GameUtils.Ins.IsArchievementClaimed(cfg))
        {
            btnClaim.gameObject.SetActive(false);
            return;
        }

        //set Archie claim
        bool complete = GameUtils.Ins.IsArchievementCompleteAndNotClaimed(cfg);

        btnClaim.interactable = complete;
        if (btnClaim.interactable)
        {
            // Clearing first keeps each redraw from stacking another handler on the same button.
            btnClaim.onClick.RemoveAllListeners();
            btnClaim.onClick.AddListener(() =>
            {
                // claimedCount is read when the click happens, so the payout uses the tier shown
                // before this increment.
                PlayerSave.Ins.AddDollar(cfg.rewardDollar[playerArchieve.claimedCount]);
                playerArchieve.claimedCount++;
                Controller.Ins.SchedulePlayerSave();
                // Redrawing moves the row to the next tier, or hides the button once the
                // achievement counts as claimed.
                SetArchievementInfo(ar, cfg);

            });
        }
    }

    /// <summary>
    /// Plain data holder for a title, a dollar reward and a level counter that starts at 1.
    /// </summary>
    public class Archievement
    {
        public LanString title;
        public int rewardDollar;
        public int curLevelNum = 1;
    }
}
