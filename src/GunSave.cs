/// <summary>
/// One owned gun's saved state: the equipped flag, the star index and the bullets left, each set
/// straight from the constructor.
/// </summary>
public class GunSave
{
    public Constants.ZCGun gunName;
    public bool equipped;
    public int currentStarIdx;
    public int currentBullet;

    public GunSave(Constants.ZCGun gunName, bool equipped, int currentStarIdx, int currentBullet)
    {
        this.gunName = gunName;
        this.equipped = equipped;
        this.currentStarIdx = currentStarIdx;
        this.currentBullet = currentBullet;
    }
}
