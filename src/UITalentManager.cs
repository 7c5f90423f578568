/*
 * Holds the skill list, which here has only the dive skill built on the given root, and keeps at
 * most one skill shown at a time. Online and Update forward to each skill, Show switches the
 * visible skill by name, Cancel forwards to the current one, and Reset hides all of them.
 */
using System.Collections.Generic;
using UnityEngine;

public class UITalentManager
{
		
	public UISkill CurrentSk;

	public bool ONLINE=false;

	private RectTransform _rectTransform;

	public List<UISkill> TOTALSKILL=new List<UISkill>();

	public UITalentManager(string _nameStr,GameObject _TRoot)
	{
		TOTALSKILL.Add(new UISkillDiveInWater("潜水",_TRoot));
		_rectTransform=_TRoot.transform as RectTransform;
	}

	public void Online()
	{
		for (int i = 0; i < TOTALSKILL.Count; i++) {
				TOTALSKILL[i].Online();
		}
		ONLINE=true;
	}


	public void Update()
	{
		for (int s = 0; s < TOTALSKILL.Count; s++) {
				TOTALSKILL[s].Update();
		}
	}

	public void Show(string _skName)
	{
		// "Empty" hides the current skill and leaves none selected.
		if(_skName.Equals("Empty"))
		{   
			if(CurrentSk==null) return;
			CurrentSk.Hide();
			CurrentSk=null;
			return;
		}

		// Asking again for the skill already shown does nothing.
		if(CurrentSk!=null && CurrentSk.name.Equals(_skName))
			return;

		if(CurrentSk!=null && !CurrentSk.name.Equals(_skName))
			CurrentSk.Hide();

		CurrentSk=GetSkill(_skName);
		CurrentSk.Show();		
	}
	
	public RectTransform rectTransform
	{
		get{ return _rectTransform;}
	}

	private UISkill GetSkill(string _skName)
	{
		for (int s = 0; s < TOTALSKILL.Count; s++) {
			if(TOTALSKILL[s].name.Equals(_skName))
				return TOTALSKILL[s];
		}
		return null;
	}

	public void Cancel()
	{   
		if(null!=CurrentSk)
		{
			CurrentSk.Cancel();
		}
	}

	public void Reset()
	{
		CurrentSk=null;
		for (int s = 0; s < TOTALSKILL.Count; s++) {
				TOTALSKILL[s].Hide();
		}
	}
}
