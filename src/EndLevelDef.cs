/// <summary>
/// Pairs a level number with its ending text, which defaults to empty.
/// </summary>
public class EndLevelDef
{
    public uint endLevel;
    public string endText = string.Empty;
}
