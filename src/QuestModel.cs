public class QuestModel
{
    public LanString questName;
    public Constants.QuestType questType;
    public int countRequire;
    public int currentCount;
    public int rewardDollar;
    public int rewardGold;
    /// <summary>The day of the year the quest was last claimed.</summary>
    public int claimDay;
}
