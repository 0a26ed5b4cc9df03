// Stand-in for the billing service: it answers unpaid, so every purchase fails. Only a test's own
// call of onPurchasedSuccess makes one succeed.
using System;
using UnityEngine;

public class IAP
{
    public static readonly IAP Ins = new IAP();
    public Action<string> onPurchasedSuccess;
    private Action<string> onPurchasedFailed;

    public void setOnPurchasedSuccess(Action<string> callback) => onPurchasedSuccess = callback;

    public void setOnPurchasedFailed(Action<string> callback) => onPurchasedFailed = callback;

    public void BuyProduct(string productId)
    {
        Debug.Log("IAP: " + productId + " not paid");
        onPurchasedFailed?.Invoke("unpaid");
    }
}
