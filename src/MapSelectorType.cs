/// <summary>
/// The lobby's map views, by MapUnlockConfig's mapSelectorTypeIndex (LoginPanel casts the index;
/// no value is named in the program).
/// </summary>
public enum MapSelectorType
{
}
