/*
 * Puts one weapon shop button's caption and cost into its Label and Price text children, which it
 * finds by name when it wakes. Each Set method picks a caption. Money amounts go through
 * Utils.ToCommaSeparate with a dollar or gold suffix, and states with no cost clear the price
 * text.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The weapon shop's action button: its label, its price, and what a tap does.</summary>
public class BtnEquip : MonoBehaviour
{
    private Action action;
    private CText label, price;

    void Awake()
    {
        label = Utils.FindDeepChild(transform, "Label").GetComponent<CText>();
        price = Utils.FindDeepChild(transform, "Price").GetComponent<CText>();
        // The listener reads action at tap time, so SetAction can replace it later. A tap before
        // any action is set does nothing.
        GetComponent<Button>().onClick.AddListener(() => action?.Invoke());
    }

    public void SetAction(Action action)
    {
        this.action = action;
    }

    public void SetBuy(long dollars)
    {
        Show("Buy", Utils.ToCommaSeparate(dollars) + " $");
    }

    public void SetLock(int rank)
    {
        Show("Rank " + rank, "");
    }

    public void SetBuyNow(int gold)
    {
        Show("Buy now", Utils.ToCommaSeparate(gold) + " gold");
    }

    public void SetEquip()
    {
        Show("Equip", "");
    }

    public void SetEquipped()
    {
        Show("Equipped", "");
    }

    public void SetUpgrade(long dollars)
    {
        Show("Upgrade", Utils.ToCommaSeparate(dollars) + " $");
    }

    public void SetMax()
    {
        Show("Max", "");
    }

    private void Show(string text, string cost)
    {
        label.SetText(text);
        price.SetText(cost);
    }
}
