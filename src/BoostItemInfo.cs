/*
 * Holds a boost's stock amount and its price in gold.
 */
namespace Assets.Scripts.GameCore.ShopScene
{
    public class BoostItemInfo
    {
        /// <summary>-1 is unlimited.</summary>
        public int amount;
        public int goldPrice;
    }
}
