using System.Collections.Generic;
using System.Xml;

/// <summary>
/// Sorting order of the battle layers by name: &lt;layer name order/&gt; under "config".
/// </summary>
public class LayerConfig
{
    public static Dictionary<string, int> layerDic = new Dictionary<string, int>();

    public static void Parse(XmlNode node)
    {
        layerDic = new Dictionary<string, int>();
        foreach (XmlNode item in node.SelectNodes("layer"))
        {
            layerDic[item.Attributes["name"].Value] = int.Parse(item.Attributes["order"].Value);
        }
    }
}
