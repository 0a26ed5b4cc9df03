/*
 * Tests the weapon shop screen: selecting a gun updates its stats, ammo, model, equip label and
 * upgrade price. Also covered are buying with dollars, exclusive equipping, upgrading to the top
 * star, and ad-video rewards. Shop is the common screen path prefix for the Shows checks.
 */
using UnityEngine;
using Xunit;
using static Play;

public class WeaponShopTests
{
    private const string Shop = "Canvas/Screens/WeaponShopScene/";

    [Fact]
    public void SelectingAGunShowsItsStatsAmmoAndModelAndADragTurnsIt()
    {
        Start();
        Tap("btnWeaponShop");
        // The starting gun shows "12/60" ammo and a damage bar of 0.25 before any selection.
        Shows(Shop + "GunAmmo \"12/60\"");
        Shows(Shop + "GunTech/Damage = 0.25");
        Tap("BottomGunContent/AK47");
        Shows(Shop + "GunName \"AK47\"");
        Shows(Shop + "GunAmmo \"30/240\"");
        Shows(Shop + "GunTech/Damage = 0.63");
        Shows(Shop + "ViewingWeapon/gun_ak47");
        DoesNotShow("ViewingWeapon/gun_glock");
        Shows(Shop + "btnEquip/Label \"Rank 3\"");
        Shows(Shop + "btnUpgrade/Price \"750 gold\"");
        Shows(Shop + "BottomGunContent/AK47/Selected");
        DoesNotShow("Glock/Selected");
        Transform view = Host.Find("ViewingWeapon").transform;
        float before = view.localRotation.eulerAngles.y;
        // A drag of 30 turns the model by exactly -30 degrees. After two seconds, the angle is
        // expected to have moved on from there.
        Run("drag GunRotationInput 30");
        Assert.Equal(before - 30, view.localRotation.eulerAngles.y, 3);
        Run("wait 2");
        Assert.NotEqual(before - 30, view.localRotation.eulerAngles.y, 3);
    }

    [Fact]
    public void BuyingNeedsEnoughDollars()
    {
        // 1,000 dollars is too little for the Uzi. With 5,000, buying leaves 2,000, so it costs
        // 3,000 here, and the saved gun holds 30 bullets.
        Start(save => save.dollar = 1000);
        Tap("btnWeaponShop");
        Tap("BottomGunContent/Uzi");
        Tap("btnEquip");
        Shows("DialogOK/Text \"Not enough dollars\"");
        Assert.Null(PlayerSave.Ins.GetGunSave(Constants.ZCGun.Uzi));
        PlayerSave.Ins.dollar = 5000;
        Tap("btnEquip");
        Shows("Canvas/TopMenu/Dollar \"2,000\"");
        Shows(Shop + "btnEquip/Label \"Equip\"");
        DoesNotShow("Uzi/Lock");
        Assert.Equal(30, PlayerSave.Load().GetGunSave(Constants.ZCGun.Uzi).currentBullet);
    }

    [Fact]
    public void EquippingAGunUnequipsTheOthers()
    {
        // An Uzi GunSave is added, so the shop treats it as owned, and equipping goes through the
        // equip dialog.
        Start(save => save.listGunSave.Add(new GunSave(Constants.ZCGun.Uzi, false, 0, 30)));
        Tap("btnWeaponShop");
        Tap("BottomGunContent/Uzi");
        Tap("btnEquip");
        Tap("DialogEquipWeapon/btnOK");
        Shows(Shop + "btnEquip/Label \"Equipped\"");
        Shows(Shop + "BottomGunContent/Uzi/Equipped");
        DoesNotShow("Glock/Equipped");
        Assert.False(PlayerSave.Load().GetGunSave(Constants.ZCGun.Glock).equipped);
        Assert.True(PlayerSave.Load().GetGunSave(Constants.ZCGun.Uzi).equipped);
    }

    [Fact]
    public void UpgradingGoesUpToTheLastStarAndCountsForQuests()
    {
        Start();
        Tap("btnWeaponShop");
        // Four upgrades reach four stars and "Max" and cost 3,500 dollars in total (5,000 to
        // 1,500).
        for (int i = 0; i < 4; i++)
            Tap("btnUpgrade");
        Shows(Shop + "StarNum \"x 4\"");
        Shows(Shop + "btnUpgrade/Label \"Max\"");
        Shows("Canvas/TopMenu/Dollar \"1,500\"");
        Assert.Equal(3, PlayerSave.Load().listQuest.Find(q => q.questType == Constants.QuestType.UpgradeWeapon).currentCount);
    }

    [Fact]
    public void VideosGiveBulletsCashAndTheBuyNowGun()
    {
        Start();
        Tap("btnWeaponShop");
        // An ammo video adds 24 reserve bullets (60 to 84). The cash icon adds 10,000 dollars.
        Tap("btnBuyAmmo");
        Shows(Shop + "GunAmmo \"12/84\"");
        Tap("cush_icon");
        Shows("Canvas/TopMenu/Dollar \"15,000\"");
        Tap("BottomGunContent/AK47");
        Tap("btnUpgrade");
        Tap("btnUpgrade");
        // The AK47 is still not owned after two upgrade taps; the third one grants it.
        Assert.Null(PlayerSave.Ins.GetGunSave(Constants.ZCGun.AK47));
        Tap("btnUpgrade");
        Assert.NotNull(PlayerSave.Load().GetGunSave(Constants.ZCGun.AK47));
        Shows(Shop + "btnEquip/Label \"Equip\"");
    }

    [Fact]
    public void VideosWatchedBeforeARestartStillLeadToTheBuyNowGuns()
    {
        // These PlayerPrefs values are set before start. Two upgrade taps must then be enough to
        // obtain each of these two guns.
        Start(save => { PlayerPrefs.SetInt("Gun1", 2); PlayerPrefs.SetInt("Gun2", 4); });
        Tap("btnWeaponShop");
        foreach (string gun in new[] { "AK47", "M4A1" })
        {
            Tap("BottomGunContent/" + gun);
            Tap("btnUpgrade");
            Tap("btnUpgrade");
            Shows(Shop + "btnEquip/Label \"Equip\"");
        }
    }
}
