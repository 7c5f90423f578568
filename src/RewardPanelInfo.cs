/// <summary>
/// What the reward panel shows: the items earned by an unfinished match and the text above them.
/// </summary>
public class RewardPanelInfo
{
    public uint rewardCount;
    public string content;
}
