/*
 * Fills one boost row in the store: Awake caches the icon, infinity icon, price and amount
 * children, and SetBoost loads the boost's sprite and shows its gold price plus either its amount
 * or, for an unlimited boost, the infinity icon.
 */
using Assets.Scripts.GameCore.ShopScene;
using UnityEngine;
using UnityEngine.UI;

public class StoreBoost : MonoBehaviour
{
    private Image icon;
    private Image iconInf;
    private CText amount;
    private CText price;

    private void Awake()
    {
        icon = Utils.FindDeepChild(this.transform, "Icon").GetComponent<Image>();
        iconInf = Utils.FindDeepChild(this.transform, "IconInf").GetComponent<Image>();
        price = Utils.FindDeepChild(this.transform, "Price").GetComponent<CText>();
        amount = Utils.FindDeepChild(this.transform, "Amount").GetComponent<CText>();
    }

    /// <summary>
    /// Must run after Awake, since it uses the cached components.
    /// </summary>
    public void SetBoost(Constants.BoostItem boostNameEnum)
    {
        BoostItemInfo bii = Configurator.Ins.GetBoostItem(boostNameEnum);
        string boostSpriteName = Mapping.GetBoostSpriteName(boostNameEnum);
        icon.sprite = ResourceLoader.Ins.Load<Sprite>("UI/XaiChung/" + boostSpriteName);
        // An amount of -1 marks an unlimited boost.
        if (bii.amount != -1)
        {
            amount.gameObject.SetActive(true);
            iconInf.gameObject.SetActive(false);
        }
        else
        {
            amount.gameObject.SetActive(false);
            iconInf.gameObject.SetActive(true);
        }
        // Set in both branches; for -1 the text reads "+-1", but that label is hidden.
        amount.SetText("+" + bii.amount, false);
        price.SetText(bii.goldPrice + "", false);
    }
}
