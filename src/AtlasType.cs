/// <summary>
/// Names of the sprite atlases; BATTLE_MODEL is followed by the animal or map type.
/// </summary>
public static class AtlasType
{
    public const string COMMON = "common";
    public const string ITEM = "item";
    public const string BATTLE_MODEL = "battleModel";
}
