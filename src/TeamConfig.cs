using System.Collections.Generic;
using System.Xml;

/// <summary>
/// The teams of a team battle: &lt;team id name avatarID/&gt; under "config"; avatarID is the
/// shop item (kind 190) the team's animals wear.
/// </summary>
public class TeamConfig
{
    private static Dictionary<uint, TeamDef> _teamDic = new Dictionary<uint, TeamDef>();

    public static void Parse(XmlNode node)
    {
        _teamDic = new Dictionary<uint, TeamDef>();
        foreach (XmlNode item in node.SelectNodes("team"))
        {
            TeamDef def = new TeamDef();
            def.id = uint.Parse(item.Attributes["id"].Value);
            def.name = item.Attributes["name"].Value;
            def.avatarID = int.Parse(item.Attributes["avatarID"].Value);
            _teamDic[def.id] = def;
        }
    }

    /// <summary>
    /// Null for an unknown team.
    /// </summary>
    public static TeamDef GetTeamDef(uint id)
    {
        TeamDef def;
        _teamDic.TryGetValue(id, out def);
        return def;
    }
}

public class TeamDef
{
    public uint id;
    public string name;
    public int avatarID;
}
