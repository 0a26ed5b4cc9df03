/*
 * Reads the product with id gold_first_charge from Configurator on wake, shows its amount, and
 * wires the buttons. Buy destroys the dialog before asking IAP for the product, and close only
 * destroys it.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>Offers the first-charge product; Buy asks the store for it.</summary>
public class DialogFirstTimeCharge : MonoBehaviour
{
    private const string FirstChargeProductId = "gold_first_charge";

    void Awake()
    {
        InAppConfig product = Configurator.Ins.GetProductCfg(FirstChargeProductId);
        Utils.FindDeepChild(transform, "Amount").GetComponent<CText>().SetText(product.amount + "", false);
        Utils.FindDeepChild(transform, "btnBuy").GetComponent<Button>().onClick.AddListener(() =>
        {
            Destroy(gameObject);
            IAP.Ins.BuyProduct(product.storeAbstractID);
        });
        Utils.FindDeepChild(transform, "btnClose").GetComponent<Button>().onClick.AddListener(() => Destroy(gameObject));
    }
}
