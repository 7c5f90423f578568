/// <summary>
/// The rank a RANK_SHOW_PANEL would explain: its level and stars.
/// </summary>
public class RankShowInfo
{
    public uint level;
    public uint scores;

    public RankShowInfo(uint level, uint scores)
    {
        this.level = level;
        this.scores = scores;
    }
}
