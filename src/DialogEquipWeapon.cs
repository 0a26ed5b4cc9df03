/*
 * Finds its Text, btnOK and btnClose children on wake. Close only destroys the dialog, while OK
 * runs Equip. Set the gun with SetAboutToEquipGunName before OK is tapped; otherwise the stored
 * gun is None, the enum's first member.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Asks before equipping a gun. Confirming equips it alone, saves, and has the weapon shop redraw
/// the gun that was equipped and then the new one.
/// </summary>
public class DialogEquipWeapon : MonoBehaviour
{
    private Constants.ZCGun gun;
    private CText text;

    void Awake()
    {
        text = Utils.FindDeepChild(transform, "Text").GetComponent<CText>();
        Utils.FindDeepChild(transform, "btnOK").GetComponent<Button>().onClick.AddListener(Equip);
        Utils.FindDeepChild(transform, "btnClose").GetComponent<Button>().onClick.AddListener(() => Destroy(gameObject));
    }

    public void SetAboutToEquipGunName(Constants.ZCGun gun)
    {
        this.gun = gun;
        text.SetText("Equip {0}?", Mapping.GetGunName(gun));
    }

    private void Equip()
    {
        List<GunConfigurator> guns = Configurator.Ins.GetListGunConfig();
        // The earlier equipped gun's index in the config list, or -1 when no save was equipped.
        int previousIdx = -1;
        foreach (GunSave gunSave in PlayerSave.Ins.GetListGunSave())
        {
            if (gunSave.equipped)
            {
                previousIdx = guns.FindIndex(g => g.gunName == gunSave.gunName);
            }
            // Every saved gun's flag is rewritten, so only saves whose gunName equals gun stay
            // equipped.
            gunSave.equipped = gunSave.gunName == gun;
        }
        PlayerSave.Ins.Save();
        if (previousIdx >= 0)
        {
            // Both events carry config-list indices, such as 1 for the second configured gun. The
            // old gun is sent first, so the new one is handled last.
            EventManager.fire(Constants.ZCEvent.UI_Click_GunInShop.ToString(), previousIdx);
        }
        EventManager.fire(Constants.ZCEvent.UI_Click_GunInShop.ToString(), guns.FindIndex(g => g.gunName == gun));
        Destroy(gameObject);
    }
}
