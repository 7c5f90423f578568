/*
 * Drives a dive button with a cooldown mask. Pressing the root asks the server to go underwater,
 * releasing it asks to surface, and the server reply toggles the pet's water state. Online must
 * run before presses or replies are handled, and Offline removes both subscriptions. ACTION
 * records whether the local player is submerged, and COOLDOWN blocks new requests until Update has
 * refilled the mask.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using usercmd;

public class UISkillDiveInWater:UISkill
{
	public Image Icon;

	public Image Mask;

	public Button Btn;

	public float MaxCD=1.5f;

	public float CurrentCD=1.5f;

	public float Percent=0f;

	public bool ACTION=false;

	public bool COOLDOWN=false;

	public uint CurrentModel=0;

	public UISkillDiveInWater(string _nameStr,GameObject _TRoot)
	{
		name=_nameStr;
		TROOT=_TRoot;
		Icon=TROOT.GetComponent<Image>();
		Mask=TROOT.transform.Find("Mask").GetComponent<Image>();
		Btn=TROOT.GetComponent<Button>();
		Hide();
	}

	public override void Online ()
	{
		// The cooldown starts already full, so the next Update clamps it and clears COOLDOWN.
		COOLDOWN=true;
		CurrentCD=MaxCD;
		EventTriggerHandler.Get(TROOT).onPointerDown+=OnDiveInWater;
		SocketManager.AddCmdListener<MsgS2CUnderWater>(MsgTypeCmd.UnderWater,OnDiveCallBack);
	}

	public override void Offline ()
	{   
		EventTriggerHandler.Get(TROOT).onPointerDown-=OnDiveInWater;
		SocketManager.RemoveCmdListener(MsgTypeCmd.UnderWater, OnDiveCallBack); 
	}

	public override void Show ()
	{
		TROOT.SetActive(true);
	}

	public override void Hide ()
	{
		TROOT.SetActive(false);
	}

	public override void Update ()
	{  
		// CurrentModel starts at 0, so the first Update loads DiveCD for the hero's animal. Reset
		// fills CurrentCD, so an animal change also ends a running cooldown in the block below.
		if(!CurrentModel.Equals(PetManager.hero.Info.animalid))
		{
		   PetDef petDef=PetConfig.GetDef(PetManager.hero.Info.animalid);
		   Reset(petDef.DiveCD);
		   CurrentModel=PetManager.hero.Info.animalid;
		}

		if(CurrentCD<=MaxCD && COOLDOWN)
		{   
			CurrentCD+=UnityEngine.Time.deltaTime;
			if(CurrentCD>=MaxCD)
			{   
				CurrentCD=MaxCD;
				COOLDOWN=false;
			}
			// Example: with MaxCD 1.5 and CurrentCD 0.75, Percent is 0.5 and the mask is half
			// filled; the mask empties as the cooldown finishes.
			Percent=(CurrentCD/MaxCD);
			Mask.fillAmount=1-Percent;
		}
	}

	public override void Over ()
	{
		COOLDOWN=true;
		CurrentCD=0f;
		ACTION=false;
	}

	/// <summary>
	/// Same steps as Over; runs after the local player surfaces.
	/// </summary>
	public void CoolDown()
	{
		COOLDOWN=true;
		CurrentCD=0f;
		ACTION=false;
	}

	public override void Cancel()
	{
		// Sends a surface request only while submerged; OnDiveOutWater still skips it during a
		// cooldown.
		if(ACTION)
			OnDiveOutWater(null);
	}

	public void Reset(float _maxCD)
	{
		MaxCD=_maxCD;
		CurrentCD=_maxCD;
	}

	private void OnDiveInWater(PointerEventData eventData)
	{   
		// The release handler is added on every press, even when the request is refused below, and
		// is removed again in OnDiveOutWater.
		EventTriggerHandler.Get(TROOT).onPointerUp+=OnDiveOutWater;
		if(ACTION) return;
		if(COOLDOWN) return;
		UnityEngine.Debug.Log("请求潜水");
		MsgUnderWater msg=new MsgUnderWater();
		msg.IsOn=true;
		SocketManager.Send(MsgTypeCmd.UnderWater,msg);
	}

	private void OnDiveOutWater(PointerEventData eventData)
	{   
		EventTriggerHandler.Get(TROOT).onPointerUp-=OnDiveOutWater;
		if(!ACTION) return;
		if(COOLDOWN) return;
		UnityEngine.Debug.Log("请求出水");
		MsgUnderWater msg=new MsgUnderWater();
		msg.IsOn=false;
		SocketManager.Send(MsgTypeCmd.UnderWater,msg);
	}

	/// <summary>
	/// Handles replies for any ball; ACTION and the air and water bars change only when the ball is
	/// the local player's.
	/// </summary>
	public void OnDiveCallBack(object obj)
	{
		MsgS2CUnderWater msg=obj as MsgS2CUnderWater;
		uint ballId=SingletonBase<BattleModel>.Instance.GetBallID(msg.Id);

		Pet pet=PetManager.GetPet(ballId);
		if(null==pet) return;

		if(msg.IsOn)
		{   
			
			pet.Invisible();

			pet.InWater();

			uint myBall=SingletonBase<BattleModel>.Instance.MyInfo.ballId;

			if(myBall.Equals(ballId))
			{   
				ACTION=msg.IsOn;
				BattleUI.AirBar.Show();
				BattleUI.WaterBar.Hide();
			}
		}
		else
		{   
			UnityEngine.Debug.Log("角色出水");
			pet.OutWater(pet.CurAreaType);
			if(SingletonBase<BattleModel>.Instance.MyInfo.ballId.Equals(ballId))
			{   
				ACTION=msg.IsOn;
				if(!ACTION)
				{
					// ACTION is false on this branch, so surfacing always restarts the cooldown
					// from zero.
					CoolDown();
				}
				BattleUI.AirBar.Hide();
				BattleUI.WaterBar.Show();
			}
		}
	}


}
