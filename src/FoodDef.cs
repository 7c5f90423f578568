/// <summary>
/// A food entry; hasExp reports whether it grants any experience, that is, whether exp is nonzero.
/// </summary>
public class FoodDef
{
    public int id;
    public string name;
    public uint hp;
    public int type;
    public uint exp;

    public FoodDef()
    { 
    }

    public bool hasExp
    {
        get
        {
            return exp != 0;
        }
    }
}
