/*
 * Drives the dive button in battle. Pressing it sends a dive request to the server and releasing
 * it sends a surface request. The server's UnderWater reply changes the pet's water state and, for
 * the local player, the ACTION flag and the air and water bars. Surfacing starts a cooldown, which
 * Update animates on the mask. Online and Offline attach and detach the input and socket
 * listeners, so they must be called in pairs.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using usercmd;


public class UIDiveInWater
{
	public Image Icon;
	public Image Mask;
	public Button Btn;
	public float MaxCD = 1.5f;
	public float CurrentCD = 1.5f;
	public float Percent;
	public bool ACTION;
	public bool COOLDOWN;
	public GameObject TROOT;

	public uint CurrentModel;

	public UIDiveInWater(GameObject _TRoot)
	{
		TROOT = _TRoot;
		Icon = TROOT.GetComponent<Image>();
		Mask = TROOT.transform.Find("Mask").GetComponent<Image>();
		Btn = TROOT.GetComponent<Button>();
		Hide();
	}

	public void Online()
	{
		COOLDOWN = true;
		// Starting at MaxCD with COOLDOWN set, the next Update clamps the value and clears
		// COOLDOWN, so the button is usable almost at once.
		CurrentCD = MaxCD;
		// Subscribes on every call, so calling Online twice without Offline in between fires
		// OnDiveInWater twice per press.
		EventTriggerHandler.Get(TROOT).onPointerDown += OnDiveInWater;
		SocketManager.AddCmdListener<MsgS2CUnderWater>(MsgTypeCmd.UnderWater, OnDiveCallBack);
	}

	public void Offline()
	{
		EventTriggerHandler.Get(TROOT).onPointerDown -= OnDiveInWater;
		SocketManager.RemoveCmdListener(MsgTypeCmd.UnderWater, OnDiveCallBack);
	}

	public void Show()
	{
		TROOT.SetActive(true);
	}

	public void Hide()
	{
		TROOT.SetActive(false);
	}

	public void ChangeAnimal(uint animalid)
	{
		if (CurrentModel != animalid)
		{
			PetDef animalDef = PetConfig.GetDef(animalid);
			// Only a change of animal resets the cooldown length, to that pet's DiveCD.
			Reset(animalDef.DiveCD);
			CurrentModel = animalid;
		}
	}

	public void Update()
	{
		// Fills the mask from full to empty over MaxCD seconds: with MaxCD 1.5 and CurrentCD 0.75,
		// Percent is 0.5 and fillAmount is 0.5.
		if (CurrentCD <= MaxCD
			&& COOLDOWN)
		{
			CurrentCD += Time.deltaTime;
			if (CurrentCD >= MaxCD)
			{
				CurrentCD = MaxCD;
				COOLDOWN = false;
			}
			Percent = CurrentCD / MaxCD;
			Mask.fillAmount = 1 - Percent;
		}
	}

	public void Over()
	{
		COOLDOWN = true;
		CurrentCD = 0;
		ACTION = false;
	}

	public void Cancel()
	{
		if (ACTION)
		{
			OnDiveOutWater(null);
		}
	}

	public RectTransform rectTransform
	{
		get
		{
			return Icon.rectTransform;
		}
	}

	void OnDiveInWater(PointerEventData eventData)
	{
		// The release handler is attached before the checks below. So a press that is ignored
		// during cooldown or while diving is still followed by OnDiveOutWater, which detaches
		// itself.
		EventTriggerHandler.Get(TROOT).onPointerUp += OnDiveOutWater;

		if (ACTION)
		{
			return;
		}
		if (COOLDOWN)
		{
			return;
		}
		MsgUnderWater msg = new MsgUnderWater();
		msg.IsOn = true;
		SocketManager.Send(MsgTypeCmd.UnderWater, msg);
	}

	void OnDiveOutWater(PointerEventData eventData)
	{
		EventTriggerHandler.Get(TROOT).onPointerUp -= OnDiveOutWater;

		if (!ACTION)
		{
			return;
		}
		if (COOLDOWN)
		{
			return;
		}
		MsgUnderWater msg = new MsgUnderWater();
		msg.IsOn = false;
		SocketManager.Send(MsgTypeCmd.UnderWater, msg);
	}

	public void OnDiveCallBack(object obj)
	{
		MsgS2CUnderWater underWater = obj as MsgS2CUnderWater;
		uint ballID = SingletonBase<BattleModel>.Instance.GetBallID(underWater.Id);
		Pet pet = PetManager.GetPet(ballID);
		if (pet == null)
		{
			return;
		}
		if (underWater.IsOn)
		{
			//玩家潜水
			pet.Invisible();
			pet.InWater();

			uint myBallID = SingletonBase<BattleModel>.Instance.MyInfo.ballId;
			// Only the local player's reply changes ACTION and the bars; other pets only change
			// visibility and water state.
			if (myBallID.Equals(ballID))
			{
				ACTION = underWater.IsOn;
				BattleUI.AirBar.Show();
				BattleUI.WaterBar.Hide();
			}
		}
		else
		{
			//玩家出水
			pet.OutWater(pet.CurAreaType);

			if (SingletonBase<BattleModel>.Instance.MyInfo.ballId.Equals(ballID))
			{
				ACTION = underWater.IsOn;
				if (!ACTION)
				{
					// Surfacing starts the cooldown from 0.
					Over();
				}
				BattleUI.AirBar.Hide();
				BattleUI.WaterBar.Show();
			}
		}
	}

	public void Reset()
	{
		COOLDOWN = false;
		CurrentCD = MaxCD;
		Mask.fillAmount = 0;
		Hide();
	}

	public void Reset(float _maxCD)
	{
		MaxCD = _maxCD;
		// Leaves COOLDOWN unchanged, so a running cooldown continues against the new length.
		CurrentCD = _maxCD;
	}
}
