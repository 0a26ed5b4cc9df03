/*
 * Drives the training overlay through the static Ins that the latest Awake sets: a hit turns the
 * flash on for half a second, and SetTrainingLife and ShowMissionFailed write their values as
 * text.
 */
using UnityEngine;

/// <summary>The training round's overlay: the hit flash, the lives left and the failure panel.</summary>
public class IngameHUD : MonoBehaviour
{
    public static IngameHUD Ins;
    private GameObject hit, missionFailed;
    private CText life, failReason;

    void Awake()
    {
        Ins = this;
        hit = Utils.FindDeepChild(transform, "Hit").gameObject;
        life = Utils.FindDeepChild(transform, "Life").GetComponent<CText>();
        missionFailed = Utils.FindDeepChild(transform, "MissionFailed").gameObject;
        failReason = Utils.FindDeepChild(missionFailed.transform, "Reason").GetComponent<CText>();
    }

    public void OnPlayerGetHit()
    {
        hit.SetActive(true);
        // Invoke goes by method name, so renaming HideHit would leave the flash on; each hit
        // queues its own hide.
        Invoke("HideHit", 0.5f);
    }

    void HideHit()
    {
        hit.SetActive(false);
    }

    public void SetTrainingLife(int count)
    {
        life.SetText(count + "");
    }

    public void ShowMissionFailed(string text)
    {
        missionFailed.SetActive(true);
        failReason.SetText(text);
    }
}
