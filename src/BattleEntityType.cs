/// <summary>
/// Integer codes tagging each kind of battle entity: pet, food, wheel, mushroom.
/// </summary>
public class BattleEntityType
{
    public static readonly int PET = 1;
    public static readonly int FOOD = 2;
    public static readonly int WHEEL = 3;//转盘
    public static readonly int MOGU = 4;//蘑菇
}
