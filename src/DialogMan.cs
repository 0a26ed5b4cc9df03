/*
 * Each Create method loads the dialog's prefab from UI/Dialog through ResourceLoader, instantiates
 * a new copy and returns its dialog component. So every call puts up a separate dialog, and Host
 * registers these prefabs under the same paths.
 */
using UnityEngine;

/// <summary>Puts a dialog's prefab (Resources/UI/Dialog) over the open screen.</summary>
public class DialogMan
{
    public static readonly DialogMan Ins = new DialogMan();

    public DialogOK CreateOKDialog()
    {
        return Create<DialogOK>("DialogOK");
    }

    public DialogDailyBonus CreateDialogDailyLogin()
    {
        return Create<DialogDailyBonus>("DialogDailyBonus");
    }

    public DialogFirstTimeCharge CreateDialogFirstTimeCharge()
    {
        return Create<DialogFirstTimeCharge>("DialogFirstTimeCharge");
    }

    public DialogEquipWeapon CreateDialogEquipWeapon()
    {
        return Create<DialogEquipWeapon>("DialogEquipWeapon");
    }

    private T Create<T>(string dialogName) where T : Component
    {
        GameObject prefab = ResourceLoader.Ins.Load<GameObject>("UI/Dialog/" + dialogName, true);
        return Object.Instantiate(prefab).GetComponent<T>();
    }
}
