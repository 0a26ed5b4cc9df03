/*
 * Builds the daily bonus dialog from the config list and the player's save. Each day slot shows
 * the amount at its index, and the slot matching the login streak is marked. Claim works only when
 * the last claim day differs from today; it adds that day's gold, records today, saves, refreshes
 * the top menu and destroys the dialog.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The login bonus by streak day, with the player's day marked. Claim pays that day's gold once a
/// day and closes the dialog.
/// </summary>
public class DialogDailyBonus : MonoBehaviour
{
    void Awake()
    {
        List<int> bonus = Configurator.Ins.GetDailyBonusCfg();
        int streak = PlayerSave.Ins.loginStreak;
        int today = Utils.GetCurrentDayOfYear();
        Transform days = Utils.FindDeepChild(transform, "Days");
        for (int i = 0; i < days.childCount; i++)
        {
            Utils.FindDeepChild(days.GetChild(i), "Amount").GetComponent<CText>().SetText(bonus[i] + "", false);
            // The streak is one-based: with loginStreak 3, the third slot (index 2) is marked, and
            // Claim pays bonus[2].
            Utils.FindDeepChild(days.GetChild(i), "Today").gameObject.SetActive(i + 1 == streak);
        }
        Button btnClaim = Utils.FindDeepChild(transform, "btnClaim").GetComponent<Button>();
        // The days are compared as day-of-year numbers, so Claim works once per calendar day.
        btnClaim.interactable = PlayerSave.Ins.dailyBonusClaimDay != today;
        btnClaim.onClick.AddListener(() =>
        {
            PlayerSave.Ins.AddGold(bonus[streak - 1]);
            PlayerSave.Ins.dailyBonusClaimDay = today;
            PlayerSave.Ins.Save();
            TopMenu.Ins.UpdateView();
            Destroy(gameObject);
        });
        Utils.FindDeepChild(transform, "btnClose").GetComponent<Button>().onClick.AddListener(() => Destroy(gameObject));
    }
}
