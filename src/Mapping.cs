/// <summary>Sprite names and display names of guns, boosts and money.</summary>
public static class Mapping
{
    public static string GetGunSprite(Constants.ZCGun gun)
    {
        // Lowercased enum name after a prefix: ZCGun.Glock gives gun_glock, and boost and money
        // sprites follow the same pattern.
        return "gun_" + gun.ToString().ToLower();
    }

    public static string GetGunName(Constants.ZCGun gun)
    {
        // The display name is the enum name as written.
        return gun.ToString();
    }

    public static string GetBoostSpriteName(Constants.BoostItem item)
    {
        return "boost_" + item.ToString().ToLower();
    }

    public static string GetMoneySpriteName(Constants.MoneyType type)
    {
        return "money_" + type.ToString().ToLower();
    }
}
