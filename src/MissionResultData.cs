/// <summary>
/// One shared static instance holding a missionType and a dummyShoted count.
/// </summary>
public class MissionResultData
{
    public static readonly MissionResultData Ins = new MissionResultData();
    public Constants.MissionType missionType;
    public int dummyShoted;
}
