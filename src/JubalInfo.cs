/// <summary>The player JubalPanel reports: the name it shows, the report's class and the player's id.</summary>
public class JubalInfo
{
    public string Name;
    public int Category;
    public string pid;
}
