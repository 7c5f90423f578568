using System.Collections.Generic;
using System.Xml;

/// <summary>
/// The vehicles. Vehicle.xml (under "config") holds &lt;vehicle id name maxLv/&gt;; vehicle.bytes
/// holds one row per star level (zlib; uint count; per row uint id, uint lv, UTF(32) childName),
/// which vehicleMap gathers by vehicle id. VehicleDesc.xml is kept as text in vehicleDesc.
/// </summary>
public class VehicleConfig
{
    public static string vehicleDesc = "";
    public static Dictionary<int, VehicleDef> vehicleDic = new Dictionary<int, VehicleDef>();
    public static Dictionary<int, List<VehicleDef>> vehicleMap = new Dictionary<int, List<VehicleDef>>();

    public static void Parse(XmlNode node)
    {
        vehicleDic = new Dictionary<int, VehicleDef>();
        foreach (XmlNode item in node.SelectNodes("vehicle"))
        {
            VehicleDef def = new VehicleDef();
            def.id = int.Parse(item.Attributes["id"].Value);
            def.name = item.Attributes["name"].Value;
            def.maxLv = int.Parse(item.Attributes["maxLv"].Value);
            def.childName = def.name;
            vehicleDic[def.id] = def;
        }
    }

    public static void Parse(byte[] bytes)
    {
        vehicleMap = new Dictionary<int, List<VehicleDef>>();
        ByteArray buf = new ByteArray();
        buf.WriteBytes(bytes, 0);
        buf.UnCompress();
        uint count = buf.ReadUnsignedInt();
        for (uint i = 0; i < count; i++)
        {
            VehicleDef def = new VehicleDef();
            def.id = (int)buf.ReadUnsignedInt();
            def.lv = (int)buf.ReadUnsignedInt();
            def.childName = buf.ReadUTFByte(32);
            VehicleDef vehicle;
            if (vehicleDic.TryGetValue(def.id, out vehicle))
            {
                def.name = vehicle.name;
                def.maxLv = vehicle.maxLv;
            }
            if (!vehicleMap.ContainsKey(def.id))
            {
                vehicleMap[def.id] = new List<VehicleDef>();
            }
            vehicleMap[def.id].Add(def);
        }
    }
}

public class VehicleDef
{
    public int id;
    public int lv;
    public string name;
    public string childName;
    public int maxLv;
}
