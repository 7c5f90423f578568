/*
 * Plays the tutorial through the HUD's own controls with the server in-process. Start logs in on
 * an empty persistent folder, dismisses the intro and steers up. PlayTo then advances
 * GuideManager.Step with whatever input each waiting step needs, and fails if a step does not
 * change within 12 simulated seconds. Frames counts 30 ticks per second, Steer drags the joystick
 * by 100 times a direction, Tap clicks the left touch area and Hold presses the speed button in
 * place.
 */
using System;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameRun;

/// <summary>
/// The tutorial (job 28): a fresh folder logs in (server in-process) and plays it with real drags
/// and clicks on its HUD; the steps waiting on the ground are passed by steering the hero.
/// </summary>
public class GuideTests : GameTest
{
	const string HUD = "UIRoot/GuideBattleUI(Clone)/", Intro = "UIRoot/GuideBattleFirstUI(Clone)";
	static readonly Vector3 Up = new Vector3(0, 1);

	[Fact]
	public void AFreshFolderPlaysTheTutorialToTheLobbyAndTheNextRunGoesStraightThere()
	{
		Start();
		// Start ends by steering up, so the direction is the unit vector (0,1).
		Assert.Equal(Up, GuideManager.player.Direction);
		PlayTo(GuideStep.SHOW_SPEED_BTN);
		// animalid rises with each transformation: 2 by the speed step, 3 at the pig and 4 at the
		// monkey.
		Assert.Equal(2u, Me.animalid);
		Assert.Null(EngineHost.Find("ActorRoot/RedFood"));
		PlayTo(GuideStep.STOP_MOVE);
		Assert.Equal(95u, Me.water);
		Assert.Equal("95", EngineHost.Find(HUD + "WaterBar/Text").GetComponent<Text>().text);
		PlayTo(GuideStep.TO_PIG);
		Assert.Equal(3u, Me.animalid);
		Assert.Null(PetManager.GetPet(10001));
		PlayTo(GuideStep.ATTACK_MONKEY);
		Assert.True(Shows("Text:\"猴子\""));
		PlayTo(GuideStep.TO_MONKEY);
		Assert.Equal(4u, Me.animalid);
		PlayTo(GuideStep.END_HORSE);
		Assert.Null(EngineHost.Find("ActorRoot/Banana"));
		PlayTo(GuideStep.FINISH);
		// UI001(Clone) appears at FINISH, and the lobby follows within 3 s.
		Assert.NotNull(EngineHost.Find("UI001(Clone)"));
		Assert.True(Frames(() => Lobby, 3));
		Assert.True(PlayerPrefs.HasKey(LoginPanel.ALREADY_PLAYED));
		Assert.Equal(LoginManager.Account, EngineHost.Find("UIRoot/LoginPanel/ModeUI/visitor/accountTxt").GetComponent<Text>().text);
		Assert.Null(EngineHost.Find("UIRoot/GuideBattleUI(Clone)"));
		Assert.Null(EngineHost.Find("ActorRoot/9999"));

		// A second run on the same folder skips the intro and reuses the single account.
		NewRun(persist, server);
		Assert.True(Until(() => Lobby));
		Assert.Null(EngineHost.Find(Intro));
		Assert.Single(server.Accounts);
	}

	[Fact]
	public void TapsPassTheStopOnlyAfterAMoveAndTheHoleOnlyWhileHidden()
	{
		Start();
		PlayTo(GuideStep.EAT_WATER);
		Assert.True(Frames(() => EngineHost.Find("ActorRoot/Water") == null, 8));
		Assert.True(Tap());
		Assert.True(Frames(() => GuideManager.Step == GuideStep.STOP_MOVE, 3));
		// A tap right after STOP_MOVE appears does not pass it. Once the hero has moved, a tap
		// passes immediately.
		Assert.True(Tap());
		Frames(() => false, 1);
		Assert.Equal(GuideStep.STOP_MOVE, GuideManager.Step);
		Steer(Vector3.right);
		Assert.True(Tap());
		Assert.Equal(GuideStep.FINISH_STOP_MOVE, GuideManager.Step);

		Assert.True(Frames(() => GuideManager.Step == GuideStep.HIDE_IN_HOLE, 8));
		// Tapping away from the hole neither hides the hero nor advances the step.
		Assert.True(Tap());
		Assert.False(Hero.IsInvisible);
		Assert.Equal(GuideStep.HIDE_IN_HOLE, GuideManager.Step);
		Steer(Place("Hole") - Hero.Position);
		Assert.True(Frames(() => Hero.IsInvisible, 3));
		Assert.True(Tap());
		Assert.Equal(GuideStep.FINISH_HID_IN_HOLE, GuideManager.Step);
		// Two seconds later the hero is still hidden and another tap changes nothing. Steering out
		// makes the hero visible again.
		Frames(() => false, 2);
		Assert.True(Hero.IsInvisible);
		Assert.True(Tap());
		Assert.Equal(GuideStep.FINISH_HID_IN_HOLE, GuideManager.Step);
		Steer(-Vector3.right);
		Assert.True(Frames(() => !Hero.IsInvisible, 3));
	}

	[Fact]
	public void AQuickPressOnTheStickOrItsAreaStopsTheHeroAndALongerDragSteers()
	{
		Start();
		// A click is a quick press: the direction becomes zero and the hero moves less than 0.01
		// over a frame.
		Assert.True(EngineHost.Click(HUD + "LeftTouchArea"));
		Assert.Equal(Vector3.zero, GuideManager.player.Direction);
		Frames(() => false, 1);
		Vector3 at = Hero.Position;
		Frames(() => false, 1);
		Assert.True((Hero.Position - at).magnitude < 0.01f);
		Assert.True(EngineHost.Drag(HUD + "LeftTouchArea", -30, -40));
		// The drag (-30,-40) has length 50 and normalises to (-0.6,-0.8).
		Assert.Equal(new Vector3(-0.6f, -0.8f), GuideManager.player.Direction);
		Assert.True(EngineHost.Click(HUD + "Joystick"));
		Assert.Equal(Vector3.zero, GuideManager.player.Direction);
		Frames(() => false, 1);
		at = Hero.Position;
		Assert.True(EngineHost.Drag(HUD + "Joystick", 100, 0));
		Frames(() => false, 1);
		// A 100-unit drag to the right moves the hero more than 1 unit along x in one second, with
		// under 0.05 drift in y.
		Assert.True(Hero.Position.x - at.x > 1 && Math.Abs(Hero.Position.y - at.y) < 0.05f);
	}

	[Fact]
	public void EachDashTakesFiveWaterAboveFortyFiveBeforeTheAttackAndTheSpeedStepPassesBelowFifty()
	{
		Start();
		PlayTo(GuideStep.SHOW_SPEED_BTN);
		Assert.Equal(55u, Me.water);
		// A click is not a hold, so no water is taken.
		Assert.True(EngineHost.Click(HUD + "SpeedUpBtn"));
		Assert.Equal(55u, Me.water);
		Assert.True(Hold());
		Assert.Equal(50u, Me.water);
		// A second hold straight away costs nothing. Two seconds later the next hold takes 5 and,
		// landing on 45, the step moves to EAT_WATER.
		Assert.True(Hold());
		Assert.Equal(50u, Me.water);
		Assert.Equal(GuideStep.SHOW_SPEED_BTN, GuideManager.Step);
		Frames(() => false, 2);
		Assert.True(Hold());
		Assert.Equal(45u, Me.water);
		Assert.Equal(GuideStep.EAT_WATER, GuideManager.Step);
		// Away from the drops, a dash at 45 takes nothing; after the five drops it takes five again.
		Steer(-Up);
		Frames(() => false, 2);
		Assert.True(Hold());
		Assert.Equal(45u, Me.water);
		Steer(Up);
		// The five drops bring 45 up to 95, 10 each.
		Assert.True(Frames(() => Me.water == 95, 8));
		Assert.True(Hold());
		Assert.Equal(90u, Me.water);
		PlayTo(GuideStep.ATTACK_ANIMAL);
		Assert.True(Hold());
		// From ATTACK_ANIMAL on, a dash costs no water.
		Assert.Equal(90u, Me.water);
	}

	static usercmd.MsgPlayer Me
	{
		get { return BattleModel.Instance.MyInfo; }
	}

	static GuideHero Hero
	{
		get { return PetManager.guideHero; }
	}

	static bool Lobby
	{
		get
		{
			GameObject lobby = EngineHost.Find("UIRoot/LoginPanel");
			return lobby != null && lobby.activeInHierarchy;
		}
	}

	/// <summary>Logs in on the fresh folder, clicks the intro away and waits for the joystick (MOVE), dragged up.</summary>
	void Start()
	{
		NewRun(persist, server);
		Assert.True(Until(() => EngineHost.Find(Intro) != null));
		Assert.Equal(GuideStep.INTRO, GuideManager.Step);
		Assert.True(EngineHost.Click(Intro));
		Assert.True(Shows("欢迎来到丛林世界"));
		Vector3 at = Hero.Position;
		// Before MOVE the hero walks on its own, more than 3 units to the right.
		Assert.True(Frames(() => GuideManager.Step == GuideStep.MOVE, 4));
		Assert.True(Hero.Position.x - at.x > 3);
		Steer(Up);
	}

	/// <summary>Plays step after step, as a player does, until that step has come.</summary>
	void PlayTo(GuideStep target)
	{
		// Steps are compared in enum order, so this relies on GuideStep values rising through the
		// tutorial.
		while (GuideManager.Step < target)
		{
			GuideStep step = GuideManager.Step;
			if (step == GuideStep.SHOW_SPEED_BTN)
			{
				// The two holds are two seconds apart because a hold right after another costs
				// nothing.
				Hold();
				Frames(() => false, 2);
				Hold();
			}
			else if (step == GuideStep.STOP_MOVE)
			{
				Tap();
			}
			else if (step == GuideStep.HIDE_IN_HOLE)
			{
				Steer(Place("Hole") - Hero.Position);
				Assert.True(Frames(() => Hero.IsInvisible, 3));
				Tap();
			}
			else if (step == GuideStep.BE_ATTACK_BY_MONKEY)
			{
				// Steer away from pet 10004 while being attacked, and toward it to attack. Steps
				// without a branch advance without input.
				Steer(Hero.Position - PetManager.GetPet(10004).Position);
			}
			else if (step == GuideStep.ATTACK_MONKEY)
			{
				Steer(PetManager.GetPet(10004).Position - Hero.Position);
			}
			else if (step == GuideStep.USE_SKILL)
			{
				Assert.True(EngineHost.Click(HUD + "SkillBtn"));
			}
			Assert.True(Frames(() => GuideManager.Step != step, 12), "stuck at " + step);
		}
	}

	static bool Frames(Func<bool> condition, float seconds)
	{
		// 30 frames per simulated second, so 12 seconds becomes 360 frames.
		return EngineHost.RunUntil(condition, (int)(seconds * 30));
	}

	static void Steer(Vector3 direction)
	{
		// Steer(Up) drags the joystick 100 units upward.
		Assert.True(EngineHost.Drag(HUD + "Joystick", direction.x * 100, direction.y * 100));
	}

	static bool Tap()
	{
		return EngineHost.Click(HUD + "LeftTouchArea");
	}

	static bool Hold()
	{
		// A zero-length drag, unlike a click, counts as holding the speed button.
		return EngineHost.Drag(HUD + "SpeedUpBtn", 0, 0);
	}

	static Vector3 Place(string name)
	{
		return EngineHost.Find("ActorRoot/" + name).transform.localPosition;
	}
}
