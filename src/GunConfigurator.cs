/*
 * Keeps one gun's shop prices and its stats at every star: star 0 reads properties and star n
 * reads upgradeProperties[n - 1], so the top star equals the number of upgrades.
 */
using System.Collections.Generic;

public class GunConfigurator
{
    /// <summary>One star above 0: the price of reaching it and the stats it gives.</summary>
    public class UpgradeProperty : GunTechnicalProperties
    {
        public long upgradeDollar;
    }

    public Constants.ZCGun gunName;
    public string description;
    public int clipSize;
    public int maxBullet;
    public int bulletPrice;
    public int bulletPack;
    public int rankRequire;
    public long buyDollar;
    public int buyNowGold;
    public GunTechnicalProperties properties;
    public List<UpgradeProperty> upgradeProperties;

    public int GetMaxStarNum()
    {
        return upgradeProperties.Count;
    }

    public GunTechnicalProperties GetGunConfig(int star)
    {
        // Star 2 gives upgradeProperties[1]; a star below 0 or above the upgrade count throws from
        // the list indexer.
        return star == 0 ? properties : upgradeProperties[star - 1];
    }

    public GunTechnicalProperties GetMaxUpgrade()
    {
        return GetGunConfig(GetMaxStarNum());
    }
}
