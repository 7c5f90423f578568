/*
 * Declares the lifecycle each UI skill implements, along with its name and the root GameObject it
 * drives.
 */
using DG.Tweening;

public abstract class UISkillBase
{
	public string name;

	public UnityEngine.GameObject TROOT;

	public abstract void Online();

	public abstract void Offline();

	public abstract void Show();

	public abstract void Hide();

	public abstract void Update();

}
