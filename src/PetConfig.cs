/*
 * Parse rebuilds a lookup of PetDef rows by id from the "animal" children, and GetDef reads it.
 * GetDef returns null for an unknown id or before Parse runs; a repeated id keeps its last row.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

/// <summary>
/// The animals' battle values: &lt;animal id name DiveCD/&gt; under "config".
/// </summary>
public class PetConfig
{
    private static Dictionary<uint, PetDef> _defDic = new Dictionary<uint, PetDef>();

    public static void Parse(XmlNode node)
    {
        _defDic = new Dictionary<uint, PetDef>();
        foreach (XmlNode item in node.SelectNodes("animal"))
        {
            PetDef def = new PetDef();
            def.id = uint.Parse(item.Attributes["id"].Value);
            def.name = item.Attributes["name"].Value;
            // Invariant culture makes a decimal point in DiveCD read the same on any locale.
            def.DiveCD = float.Parse(item.Attributes["DiveCD"].Value, CultureInfo.InvariantCulture);
            _defDic[def.id] = def;
        }
    }

    public static PetDef GetDef(uint id)
    {
        PetDef def;
        _defDic.TryGetValue(id, out def);
        return def;
    }
}

public class PetDef
{
    public uint id;
    public string name;
    /// <summary>Cool-down of the dive skill, in seconds.</summary>
    public float DiveCD;
}
