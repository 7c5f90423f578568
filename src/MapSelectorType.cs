/// <summary>
/// The lobby's map views, by MapUnlockConfig's mapSelectorTypeIndex.
/// </summary>
public enum MapSelectorType
{
    FOREST = 0,
    FOREST_TIME = 1,
    WETLAND = 2,
    WETLAND_TIME = 3,
    SKY = 4,
    SKY_TIME = 5,
    GRASSLAND = 6,
    DESERT = 7,
    SNOW = 8,
    VOLCANO = 9,
    TEAM = 10,
    SPACE = 11,
}
