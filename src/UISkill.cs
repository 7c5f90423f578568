/// <summary>
/// Gives each abstract lifecycle member an empty body and adds three virtual hooks, Active, Over
/// and Cancel, that only log the skill name; subclasses override what they need.
/// </summary>
public class UISkill:UISkillBase
{
	public override void Online()
	{
	}

	public override void Offline()
	{
	}

	public override void Show()
	{
	}

	public override void Hide()
	{
	
	}

	public override void Update()
	{
	}

	public virtual void Active()
	{   
		UnityEngine.Debug.Log(name + ",Clid1 Active");
	}

	public virtual void Over()
	{
		UnityEngine.Debug.Log(name + ",Clid1 Over");
	}

	public virtual void Cancel()
	{
		UnityEngine.Debug.Log(name + ",Clid1 Cancel");
	}
	
}
