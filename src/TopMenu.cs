/*
 * Shows PlayerSave's dollars, gold and rank. It reads them on Start and then only when UpdateView
 * is called, so code that changes money or rank must call TopMenu.Ins.UpdateView to refresh the
 * view.
 */
using UnityEngine;

/// <summary>Shows the player's dollars, gold and rank.</summary>
public class TopMenu : MonoBehaviour
{
    public static TopMenu Ins;
    private CText dollar, gold, rank;

    void Awake()
    {
        Ins = this;
        dollar = Utils.FindDeepChild(transform, "Dollar").GetComponent<CText>();
        gold = Utils.FindDeepChild(transform, "Gold").GetComponent<CText>();
        rank = Utils.FindDeepChild(transform, "Rank").GetComponent<CText>();
    }

    void Start()
    {
        UpdateView();
    }

    public void UpdateView()
    {
        dollar.SetText(Utils.ToCommaSeparate(PlayerSave.Ins.dollar));
        gold.SetText(Utils.ToCommaSeparate(PlayerSave.Ins.gold));
        rank.SetText("Rank {0}", PlayerSave.Ins.GetRank() + "");
    }
}
