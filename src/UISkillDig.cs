/*
 * A UI skill bound to a root GameObject whose Show and Hide only toggle that root's active state;
 * its lifecycle and action hooks are empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISkillDig:UISkill
{
	public Image Icon;

	public Image Mask;

	public Button Btn;

	/// <summary>
	/// Expects the root to carry Image and Button components and a child named Mask with an Image,
	/// and starts hidden.
	/// </summary>
	public UISkillDig(string _nameStr,GameObject _TRoot)
	{
		name=_nameStr;
		TROOT=_TRoot;
		Icon=TROOT.GetComponent<Image>();
		Mask=TROOT.transform.Find("Mask").GetComponent<Image>();
		Btn=TROOT.GetComponent<Button>();
		Hide();
	}

	public override void Update ()
	{
		
	}

	public override void Online ()
	{
		
	}

	public override void Offline ()
	{
		
	}

	public override void Show ()
	{
		TROOT.SetActive(true);
	}

	public override void Hide ()
	{
		TROOT.SetActive(false);
	}
	
	public override void Active ()
	{
		
	}


	public override void Cancel ()
	{
		
	}

	public override void Over ()
	{
		
	}

}
