/*
 * Runs the weapon shop screen. Start builds one shop entry per configured gun and caches the UI
 * parts, and OnClickGun then redraws the stats, ammo text, 3D preview and the two action buttons
 * for the selected gun. Clicking an entry fires an event that OnClickGunInShop handles, and
 * buying, upgrading and video rewards all save the player data and call OnClickGun again so the
 * view matches the save. The video callbacks record watch counts and set videoFlag and
 * GameUtils.refreshFlag, which OnClickBuy and Update read later.
 */
using RenriTiaPlugin;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WeaponShopScene : MonoBehaviour
{

    /// <summary>
    /// selectedGun and selectedGunIdx are kept in step by OnClickGunInShop; at start the index is 0
    /// and the gun is Glock.
    /// </summary>
    Constants.ZCGun selectedGun = Constants.ZCGun.Glock;
    /// <summary>
    /// Per-stat maximums across all guns, used to scale the sliders to 0..1.
    /// </summary>
    private GunTechnicalProperties maxGunProp;
    private List<Slider> listSlider = new List<Slider>();
    /// <summary>
    /// Index into both listGunInShop and the gun config list, which share the same order.
    /// </summary>
    private int selectedGunIdx;
    private List<GunInShop> listGunInShop;
    private CText txtGunName, txtGunAmmo, txtGunDesc, txtStarNum;
    private Button btnBuyAmmo;
    private BtnEquip btnEquip, btnUpgrade;
    public Transform scanningLight;
    public Transform viewingWeaponContainer;
    private GameObject curViewGun;
    /// <summary>
    /// LeanTween id of the looping auto-rotation, kept so a drag can cancel it.
    /// </summary>
    private int gunRotationAnimID;
    /// <summary>
    /// 0 until a video callback sets it to 1 or 2; OnClickBuy reads it to allow a gold purchase.
    /// </summary>
    private int videoFlag;

    /// <summary>
    /// True only while this screen is enabled.
    /// </summary>
    public static bool weaponIcon;

    // Use this for initialization
    void Start()
    {
        Debug.Log("+++ WeaponScene");
        listGunInShop = new List<GunInShop>();
        List<GunConfigurator> listGun = Configurator.Ins.GetListGunConfig();
        Transform container = Utils.FindDeepChild(transform, "BottomGunContent");
        // Each entry gets index i, which comes back as the event payload when it is clicked.
        for (int i = 0; i < listGun.Count; i++)
        {
            GunInShop gunInshop = ((GameObject)Instantiate(ResourceLoader.Ins.GetMiscResource(Constants.ZCResName.GunInShop.ToString()))).GetComponent<GunInShop>();
            GunSave gunSave = PlayerSave.Ins.GetGunSave(listGun[i].gunName);
            Sprite thumbnail = ResourceLoader.Ins.Load<Sprite>("UI/WeaponInShop/" + Mapping.GetGunSprite(listGun[i].gunName));

            gunInshop.SetInfo(Mapping.GetGunName(listGun[i].gunName), thumbnail, i, gunSave != null, gunSave != null && gunSave.equipped);
            gunInshop.transform.SetParent(container);
            gunInshop.transform.localPosition = Vector3.zero;
            gunInshop.transform.localScale = Vector3.one;

            listGunInShop.Add(gunInshop);
        }
        // The entry list must be built before this and before OnClickGun, which looks through it.
        listGunInShop[selectedGunIdx].SetSelected(true);

        listSlider = new List<Slider>();
        // Sliders are taken in child order; OnClickGun reads indexes 0 to 4 as damage, accuracy,
        // fire rate, recoil and reload, so GunTech needs at least five children in that order.
        foreach (Transform _val in Utils.FindDeepChild(transform, "GunTech"))
        {
            listSlider.Add(_val.GetComponent<Slider>());
        }
        // Must be set before OnClickGun, which divides by these maximums.
        maxGunProp = GetMaxGunProp(Configurator.Ins.GetListGunConfig());

        txtGunName = Utils.FindDeepChild(transform, "GunName").GetComponent<CText>();
        txtStarNum = Utils.FindDeepChild(transform, "StarNum").GetComponent<CText>();
        txtGunDesc = Utils.FindDeepChild(transform, "GunDesc").GetComponent<CText>();
        txtGunAmmo = Utils.FindDeepChild(transform, "GunAmmo").GetComponent<CText>();
        btnBuyAmmo = Utils.FindDeepChild(transform, "btnBuyAmmo").GetComponent<Button>();
        btnBuyAmmo.onClick.AddListener(OnClickBuyAmmo);

        Adunion4Unity.Instance.PrintChild(btnBuyAmmo.transform);

        Utils.FindDeepChild(btnBuyAmmo.transform, "MoneyIcon").GetComponent<Image>().enabled = false;
        Transform textContainer = Utils.FindDeepChild(btnBuyAmmo.transform, "TextBullets");
        textContainer.GetComponent<CText>().SetText("Bullets↑");

        btnEquip = Utils.FindDeepChild(transform, "btnEquip").GetComponent<BtnEquip>();
        btnUpgrade = Utils.FindDeepChild(transform, "btnUpgrade").GetComponent<BtnEquip>();
        EventManager.registerIfNotRegister(Constants.ZCEvent.UI_Click_GunInShop.ToString(), OnClickGunInShop);

        OnClickGun(selectedGun);
        AutoRotationViewingWeapon();
        // A drag stops the spin, turns the preview by the horizontal drag in degrees, and restarts
        // the auto-rotation one second after the last drag, since each drag cancels the pending
        // restart.
        Utils.FindDeepChild(transform, "GunRotationInput").GetComponent<Dragable>().SetActionOnDrag(delegate (Vector2 offset)
        {
            LeanTween.cancel(gunRotationAnimID);
            CancelInvoke("AutoRotationViewingWeapon");
            viewingWeaponContainer.Rotate(Vector3.up, -offset.x);
            Invoke("AutoRotationViewingWeapon", 1);
        });

        // Slides the scan light to local x -2400 over 8 seconds and repeats endlessly.
        LeanTween.moveLocalX(scanningLight.gameObject, -2400, 8).setLoopCount(-1);
    }

    void OnDestroy()
    {
        EventManager.removeListener(Constants.ZCEvent.UI_Click_GunInShop.ToString(), OnClickGunInShop);
    }

    void OnClickGunInShop(object gunIdx)
    {
        List<GunConfigurator> listGun = Configurator.Ins.GetListGunConfig();

        listGunInShop[selectedGunIdx].SetSelected(false);
        // The payload is the index given to SetInfo in Start, so it also indexes the config list.
        selectedGunIdx = (int)gunIdx;
        listGunInShop[selectedGunIdx].SetSelected(true);

        selectedGun = listGun[selectedGunIdx].gunName;

        OnClickGun(selectedGun);
        SoundPlayer.Ins.playSound(Constants.ZCSound.ChooseWeapon.ToString(), false);
    }

    void AutoRotationViewingWeapon()
    {
        gunRotationAnimID = LeanTween.rotateAroundLocal(viewingWeaponContainer.gameObject, Vector3.up, 360, 10).setLoopCount(-1).id;
    }

    void OnClickBuyAmmo()
    {

        Adunion4Unity.Instance.ShowVideoAd("14");
        AdVedioCallBack.Instance.SetCallback(VideoCallback_Bullet);

    }

    /// <summary>
    /// Redraws everything for one gun from its config and, if owned, its save entry. An unowned gun
    /// shows star 0, "x 0" and the config's full bullet count.
    /// </summary>
    void OnClickGun(Constants.ZCGun gunName)
    {
        GunConfigurator gunCfg = Configurator.Ins.GetGunConfig(gunName);
        GunSave gunSave = PlayerSave.Ins.GetGunSave(gunName);

        bool haveThisGun = (gunSave != null);
        bool equipped = (gunSave != null && gunSave.equipped);

        // active selected sign
        foreach (GunInShop g in listGunInShop)
        {
            // Entries are matched by display name, and only the first match gets the owned and
            // equipped marks.
            if (g.GetGunName() == Mapping.GetGunName(gunName))
            {
                g.SetStatus(haveThisGun, equipped);
                break;
            }
        }

        string gName = gunName.ToString();
        int maxBulletInClip = gunCfg.clipSize;
        int totalBullet = gunCfg.maxBullet;
        int bulletPrice = gunCfg.bulletPrice;

        // Owned guns are scaled at their current star level, others at level 0.
        GunTechnicalProperties pro;
        if (gunSave != null)
        {
            totalBullet = gunSave.currentBullet;
            pro = GetGunPercent(gunName, gunSave.currentStarIdx, maxGunProp);
        }
        else
            pro = GetGunPercent(gunName, 0, maxGunProp);

        listSlider[0].value = pro.dmg;
        listSlider[1].value = pro.acc;
        listSlider[2].value = pro.fRate;
        listSlider[3].value = pro.reCoil;
        listSlider[4].value = pro.reloadTime;
        txtGunName.SetText(gName);
        if (gunSave == null)
            txtStarNum.SetText("x 0");
        else
            txtStarNum.SetText("x " + (gunSave.currentStarIdx + 1));
        txtGunDesc.SetText(gunCfg.description);

        txtGunAmmo.SetText(string.Empty + maxBulletInClip + "/" + totalBullet);

        if (gunSave == null)
        {
            btnBuyAmmo.gameObject.SetActive(false);
        }
        else
        {
            btnBuyAmmo.gameObject.SetActive(true);
            btnBuyAmmo.transform.Find("CText").GetComponent<CText>().SetText("ADS");
        }


        // Only the last preview is tracked, so any earlier one is destroyed before the new one is
        // added.
        if (viewingWeaponContainer.childCount > 0)
            Destroy(curViewGun);
        GameObject viewGun = Instantiate(ResourceLoader.Ins.Load<GameObject>("WeaponInShop/" + Mapping.GetGunSprite(selectedGun)));
        viewGun.transform.SetParent(viewingWeaponContainer);
        viewGun.transform.localPosition = Vector3.zero;
        viewGun.transform.localScale = Vector3.one;
        viewGun.transform.localRotation = Quaternion.Euler(0, 90, 0);
        viewGun.GetComponentInChildren<Renderer>().sortingLayerName = "Default";
        viewGun.GetComponentInChildren<Renderer>().sortingOrder = 1;
        curViewGun = viewGun;

        btnUpgrade.gameObject.SetActive(true);
        // Both actions are cleared first so a delegate set for the previously shown gun cannot
        // fire for this one.
        btnEquip.SetAction(null);
        btnUpgrade.SetAction(null);

        // Not owned with enough rank: buy with dollars, upgrade hidden. Not owned with too low a
        // rank: equip shows the lock and the upgrade button becomes a gold buy-now. Owned: equip
        // or equipped, plus upgrade or max.
        if (gunSave == null)
        {
            if (PlayerSave.Ins.GetRank() >= gunCfg.rankRequire)
            {
                btnEquip.SetBuy(gunCfg.buyDollar);

                btnEquip.SetAction(delegate
                {
                    this.OnClickBuy(true, gunCfg);

                }
                );

                btnUpgrade.gameObject.SetActive(false);

            }
            else
            {
                btnEquip.SetLock(gunCfg.rankRequire);
                btnUpgrade.SetBuyNow(gunCfg.buyNowGold);
                btnUpgrade.SetAction(delegate
                {
                    OnClickBuy(false, gunCfg);
                }
            );
            }

        }
        else
        {
            if (gunSave.equipped)
            {
                btnEquip.SetEquipped();
            }
            else
            {
                btnEquip.SetEquip();
                btnEquip.SetAction(delegate
                {
                    DialogMan.Ins.CreateDialogEquipWeapon().SetAboutToEquipGunName(selectedGun);
                }
                );

            }

            // currentStarIdx also indexes upgradeProperties, so the upgrade cost is read only
            // below the max star count.
            if (gunSave.currentStarIdx >= gunCfg.GetMaxStarNum())
            {
                btnUpgrade.SetMax();
            }
            else
            {
                // The cost is captured here, so the click charges the price shown even if data
                // changes before the click.
                long upgradeDollarCost = gunCfg.upgradeProperties[gunSave.currentStarIdx].upgradeDollar;
                btnUpgrade.SetUpgrade(upgradeDollarCost);
                btnUpgrade.SetAction(delegate
                {
                    OnClickUpgrade(upgradeDollarCost);
                }
               );
            }
        }
    }

    void OnClickBuy(bool useDollar, GunConfigurator gunCfg)
    {
        Debug.Log("+++ Weapon.buy");

        bool flag = false;
        if (useDollar)
        {
            if (PlayerSave.Ins.AffordableDollar(gunCfg.buyDollar))
            {
                PlayerSave.Ins.SubDollar(gunCfg.buyDollar);
                flag = true;
            }
        }
        else
        {

            // Only the 750 and 950 buy-now prices are handled. Each shows a video, registers its
            // callback, and then checks videoFlag, which a callback from an earlier video must
            // already have set; if it has not, the method returns with no dialog. Any other price
            // leaves flag false and shows the not-enough-money dialog.
            if (gunCfg.buyNowGold == 750)
            {
                Adunion4Unity.Instance.ShowVideoAd("14");
                AdVedioCallBack.Instance.SetCallback(VideoCallBack_Gun1);
                if (videoFlag != 1)
                {
                    return;
                }
                else
                {
                    flag = true;
                }


            }

            if (gunCfg.buyNowGold == 950)
            {
                Adunion4Unity.Instance.ShowVideoAd("14");
                AdVedioCallBack.Instance.SetCallback(VideoCallBack_Gun2);
                if (videoFlag != 2)
                {
                    return;
                }
                else
                {
                    flag = true;
                }
            }

        }

        if (flag)
        {
            // The new entry is saved first, so OnClickGun finds it and draws the gun as owned.
            PlayerSave.Ins.GetListGunSave().Add(new GunSave(selectedGun, false, 0, gunCfg.clipSize));
            PlayerSave.Ins.Save();
            TopMenu.Ins.UpdateView();
            OnClickGun(selectedGun);
        }
        else
            GameUtils.Ins.ShowDialogInsufficientMoney(useDollar);

    }

    void OnClickUpgrade(long upgradeDollar)
    {
        Debug.Log("+++ Weapon.Upgrade");
        GunSave gunSave = PlayerSave.Ins.GetGunSave(selectedGun);
        if (PlayerSave.Ins.AffordableDollar(upgradeDollar))
        {
            PlayerSave.Ins.SubDollar(upgradeDollar);
            // Raising the star index changes both the scaled stats and the next upgrade cost that
            // OnClickGun reads.
            gunSave.currentStarIdx += 1;
            PlayerSave.Ins.Save();
            TopMenu.Ins.UpdateView();

            OnClickGun(selectedGun);
            MissionHandler.Ins.UpgradeWeapon();
        }
        else
            GameUtils.Ins.ShowDialogInsufficientMoney(true);
    }

    /// <summary>
    /// Damage, recoil and reload are value / max. Accuracy and fire rate are reversed as 1 - value
    /// / max, so a lower raw value fills more of the bar: accuracy 0.2 with a max of 0.5 gives 0.6.
    /// </summary>
    GunTechnicalProperties GetGunPercent(Constants.ZCGun gun, int star, GunTechnicalProperties maxGunProp)
    {
        GunTechnicalProperties gunPro = Configurator.Ins.GetGunConfig(gun).GetGunConfig(star);

        return new GunTechnicalProperties()
        {
            dmg = gunPro.dmg / maxGunProp.dmg,
            acc = 1 - gunPro.acc / maxGunProp.acc,
            fRate = 1 - gunPro.fRate / maxGunProp.fRate,
            reCoil = gunPro.reCoil / maxGunProp.reCoil,
            reloadTime = gunPro.reloadTime / maxGunProp.reloadTime
        };
    }

    /// <summary>
    /// Each stat's maximum is taken on its own, so the result can mix values from different guns.
    /// The list must not be empty, since element 0 is read first.
    /// </summary>
    GunTechnicalProperties GetMaxGunProp(List<GunConfigurator> listGun)
    {
        GunTechnicalProperties maxGunProp = new GunTechnicalProperties(listGun[0].GetMaxUpgrade());

        for (int i = 1; i < listGun.Count; i++)
        {
            GunTechnicalProperties pro = listGun[i].GetMaxUpgrade();
            if (maxGunProp.dmg < pro.dmg)
                maxGunProp.dmg = pro.dmg;
            if (maxGunProp.acc < pro.acc)
                maxGunProp.acc = pro.acc;
            if (maxGunProp.fRate < pro.fRate)
                maxGunProp.fRate = pro.fRate;
            if (maxGunProp.reCoil < pro.reCoil)
                maxGunProp.reCoil = pro.reCoil;
            if (maxGunProp.reloadTime < pro.reloadTime)
                maxGunProp.reloadTime = pro.reloadTime;
        }

        return maxGunProp;
    }

    void OnEnable()
    {
        Debug.Log("+++ Weapon.Enable");
        // These flags mark the screen as open, and OnDisable clears them.
        Adunion4Unity.Instance.ShowVideoIcon("cush_icon");
        weaponIcon = true;
        GameUtils.dialogFlag = true;
    }

    public void VideoCallBack_Gun1()
    {
        // Watch counts persist across sessions in PlayerPrefs. Video 2 of the Gun1 series, or a
        // later one after a restart, sets videoFlag to 1; the count stops rising at 3.
        if (PlayerPrefs.GetInt("Gun1", 0) < 3)
        {
            int count = PlayerPrefs.GetInt("Gun1", 0);
            PlayerPrefs.SetInt("Gun1", count + 1);
            Debug.Log("+++ count1:" + count);

            GameUtils.refreshFlag = true;

            // Tracing Gun1: the first video raises the count to 1 and leaves refreshFlag set; the
            // second raises it to 2, clears refreshFlag and sets videoFlag to 1.
            if (PlayerPrefs.GetInt("Gun1", 0) >= 2)
            {
                GameUtils.refreshFlag = false;
                videoFlag = 1;

            }
        }

    }

    public void VideoCallBack_Gun2()
    {
        // Same pattern for Gun2: video 4 or a later one sets videoFlag to 2, and the count stops at 5.
        if (PlayerPrefs.GetInt("Gun2", 0) < 5)
        {
            int count = PlayerPrefs.GetInt("Gun2", 0);

            Debug.Log("+++ count2:" + count);
            PlayerPrefs.SetInt("Gun2", count + 1);

            GameUtils.refreshFlag = true;

            // A gun's refresh runs only for videos that stay below its threshold, because reaching
            // it clears refreshFlag in the same call.
            if (PlayerPrefs.GetInt("Gun2", 0) >= 4)
            {
                GameUtils.refreshFlag = false;
                videoFlag = 2;
            }
        }
    }

    void Update()
    {
        // Checked every frame while the screen is active; whenever it reports true, another video
        // is requested with the dollar reward callback.
        if (Adunion4Unity.Instance.CheckInVideoIconArea())
        {
            Adunion4Unity.Instance.ShowVideoAd("14");
            AdVedioCallBack.Instance.SetCallback(VideoCallBack_Cush);
        }

        // Redraws the buy-now label on the next frame after a video callback sets the flag, then
        // clears it so it runs once.
        if (GameUtils.refreshFlag)
        {
            GunConfigurator gunCfg = Configurator.Ins.GetGunConfig(selectedGun);

            btnUpgrade.SetBuyNow(gunCfg.buyNowGold);
            GameUtils.refreshFlag = false;
        }
    }

    public void VideoCallBack_Cush()
    {
        // Adds 10000 dollars and saves at once, so the reward persists even if the screen closes.
        PlayerSave.Ins.AddDollar(10000);
        Adunion4Unity.Instance.Toast("Congratulation! Get 10000 cush!");

        PlayerSave.Ins.Save();
        TopMenu.Ins.UpdateView();
    }

    void OnDisable()
    {
        weaponIcon = false;
        Adunion4Unity.Instance.HiddenVideoIcon();

        GameUtils.dialogFlag = false;

    }

    public void VideoCallback_Bullet()
    {
        // Assumes the selected gun is owned; the ammo button that starts this video is shown only
        // when it has a save entry.
        GunConfigurator gunCfg = Configurator.Ins.GetGunConfig(selectedGun);
        GunSave gunSave = PlayerSave.Ins.GetGunSave(selectedGun);
        gunSave.currentBullet += gunCfg.bulletPack;
        PlayerSave.Ins.Save();
        // Only the ammo text is updated here, not the whole view.
        txtGunAmmo.SetText(gunCfg.clipSize + "/" + gunSave.currentBullet);

        TopMenu.Ins.UpdateView();
        Adunion4Unity.Instance.Toast("Congratulation! Added a snap clip");
    }

}
