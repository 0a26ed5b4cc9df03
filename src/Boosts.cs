/// <summary>
/// Ins is the single shared instance holding the two boost flags.
/// </summary>
public class Boosts
{
    public static readonly Boosts Ins = new Boosts();
    public bool isInfinitedBullet;
    public bool isNoReload;
}
