using System.Collections.Generic;
using Gamelogic.Extensions;

/// <summary>
/// One vehicle as the player has it, from the server's VehicleList: its star level (0 while not
/// owned), whether it is owned and ridden, and its collection progress in percent.
/// </summary>
public class VehicleModel
{
    public int id;
    public ObservedValue<int> lv = new ObservedValue<int>(0);
    public ObservedValue<bool> isHave = new ObservedValue<bool>(false);
    public ObservedValue<bool> isUsing = new ObservedValue<bool>(false);
    public ObservedValue<float> progress = new ObservedValue<float>(0);

    public VehicleModel(int id)
    {
        this.id = id;
    }

    /// <summary>The config row of its star level; the first row while not owned.</summary>
    public VehicleDef vehicleDef
    {
        get
        {
            List<VehicleDef> defs = VehicleConfig.vehicleMap[id];
            VehicleDef def = defs.Find(d => d.lv == lv.Value);
            return def != null ? def : defs[0];
        }
    }
}
