/// <summary>
/// Plain record of a ranking entry's level, name, classify and maxStar.
/// </summary>
public class RankData
{
    public uint level;
    public string name;
    public uint classify;
    public uint maxStar;
}
