/// <summary>
/// Paths of the game's assets, relative to the data folder (Resources). XML and binary tables
/// carry their suffix; ResourceManager drops it for Resources.Load.
/// </summary>
public static class AssetPathUtil
{
    public static string configPath = "Config/";
    public const string XML_SUFFIX = ".xml";
    public const string BYTES_SUFFIX = ".bytes";

    public static string GetXML(string name)
    {
        return configPath + name + XML_SUFFIX;
    }

    public static string GetUI(string name)
    {
        return "UI/" + name;
    }

    public static string GetModel(string name)
    {
        return "Model/" + name;
    }

    public static string GetEffectPath(string name)
    {
        return "Effect/" + name;
    }
}
