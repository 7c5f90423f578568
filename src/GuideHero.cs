/// <summary>The tutorial's hero: a Pet that GuidePlayer moves, with no room behind it; it goes with the tutorial.</summary>
public class GuideHero : Pet
{
    public override void Dispose()
    {
        base.Dispose();
        PetManager.guideHero = null;
    }
}
