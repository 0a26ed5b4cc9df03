/*
 * Shows one gun's row and reports taps on it. Awake looks up the name text, the thumbnail and the
 * three marker objects by child name, so SetInfo works only after Awake has run. SetStatus and
 * SetSelected just switch those markers on and off.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>A gun's row in the weapon shop; a tap selects it.</summary>
public class GunInShop : MonoBehaviour
{
    private int index;
    private CText gunName;
    private Image thumbnail;
    private GameObject selected, locked, equipped;

    void Awake()
    {
        gunName = Utils.FindDeepChild(transform, "Name").GetComponent<CText>();
        thumbnail = Utils.FindDeepChild(transform, "Thumbnail").GetComponent<Image>();
        selected = Utils.FindDeepChild(transform, "Selected").gameObject;
        locked = Utils.FindDeepChild(transform, "Lock").gameObject;
        equipped = Utils.FindDeepChild(transform, "Equipped").gameObject;
        // The listener reads index when the tap happens, so it sends the value from the latest
        // SetInfo, or 0 before any.
        GetComponent<Button>().onClick.AddListener(() =>
        {
            EventManager.fire(Constants.ZCEvent.UI_Click_GunInShop.ToString(), index);
        });
    }

    public void SetInfo(string name, Sprite thumbnail, int index, bool owned, bool equipped)
    {
        gameObject.name = name;
        gunName.SetText(name);
        this.thumbnail.sprite = thumbnail;
        this.index = index;
        SetStatus(owned, equipped);
    }

    public void SetSelected(bool isSelected)
    {
        selected.SetActive(isSelected);
    }

    public void SetStatus(bool owned, bool isEquipped)
    {
        locked.SetActive(!owned);
        equipped.SetActive(isEquipped);
    }

    public string GetGunName()
    {
        return gunName.text;
    }
}
