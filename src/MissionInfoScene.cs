/*
 * Shows a mission's details and, on accept, broadcasts the mission. Init stores the map and fills
 * the name, description, reward texts and images; the accept listener registered in Start reads
 * the stored map when clicked, so Init must run before a click.
 */
using RenriTiaPlugin;
using System;
using UnityEngine;
using UnityEngine.UI;

public class MissionInfoScene : MonoBehaviour
{
    public CText missionName, missionDesc, rewardExp, rewardDollar, rewardGold;
    public Image recommendWeapon, missionThumnail;
    public Button btnAccept;

    private MapDataParser.Map map;

    // Use this for initialization
    void Start()
    {
        btnAccept.onClick.AddListener(
            delegate
            {
                // The map is read when the click happens, not when the listener is added, so it
                // sends whatever Init last stored.
                EventManager.fire(Constants.ZCEvent.UI_Click_MissionInfo_Accept.ToString(), map);
            }
        );
    }

    void OnDestroy()
    {

    }

    internal void Init(MapDataParser.Map map)
    {
        this.map = map;
        missionName.SetText(map.mapName);
        missionDesc.SetText(map.mapDesc);

        Constants.ZCGun recommendGun = GetRecommendGun(map);
        // The map's weapon string becomes a gun enum and then a sprite name under the shop's
        // weapon image folder.
        Sprite weaponSprite = ResourceLoader.Ins.Load<Sprite>("UI/WeaponInShop/" + Mapping.GetGunSprite(recommendGun));
        recommendWeapon.sprite = weaponSprite;
        rewardExp.SetText(Utils.ToCommaSeparate(map.reward.exp));
        rewardDollar.SetText(Utils.ToCommaSeparate(map.reward.dollar));
        rewardGold.SetText(Utils.ToCommaSeparate(map.reward.gold));
        // The thumbnail is looked up by the map's display name, so each map name needs a matching
        // image.
        Sprite missionThumnailSprite = ResourceLoader.Ins.Load<Sprite>("UI/HinhChupMap/" + map.mapName, false);
        missionThumnail.sprite = missionThumnailSprite;
    }

    private Constants.ZCGun GetRecommendGun(MapDataParser.Map mapData)
    {
        // Needs an exact, case-sensitive match between an enum name and the map's string; "glock"
        // would not match Glock.
        foreach (Constants.ZCGun gun in Enum.GetValues(typeof(Constants.ZCGun)))
        {
            if (gun.ToString() == mapData.recommendWeapon)
                return gun;
        }
        Debug.LogError("error");
        return Constants.ZCGun.None;
    }
}
