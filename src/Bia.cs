using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A training target. It stays up for the time given, then goes down. A hit while it is up (the
/// player taps it) marks it hit and takes it down at once.
/// </summary>
public class Bia : MonoBehaviour, IPointerClickHandler
{
    private Transform nub;
    private bool isShowing, isCivilian, isHitted;

    public void SetParentNub(Transform nub)
    {
        this.nub = nub;
    }

    public Transform GetNub()
    {
        return nub;
    }

    public void SetShow(int state, float duration, bool isCivilian)
    {
        this.isCivilian = isCivilian;
        isShowing = state == 1;
        if (isShowing)
        {
            Invoke("ShowDown", duration);
        }
    }

    public bool IsCivilian()
    {
        return isCivilian;
    }

    public bool IsHitted()
    {
        return isHitted;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (!isShowing)
        {
            return;
        }
        isHitted = true;
        EventManager.fire(Constants.ZCEvent.OnBiaGetHit.ToString(), this);
        CancelInvoke("ShowDown");
        ShowDown();
    }

    void ShowDown()
    {
        isShowing = false;
        EventManager.fire(Constants.ZCEvent.OnBiaShowedDown.ToString(), this);
    }
}
