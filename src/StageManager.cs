using UnityEngine;

public enum EnumStageType
{
	UI,
	BATTLE,
	TEAM_BATTLE,
	LIMIT_BATTLE,
}

/// <summary>Switches the game between its stages: the UI (lobby) and the battles.</summary>
public class StageManager
{
	public static EnumStageType stage;

	public static void Show(EnumStageType type)
	{
		stage = type;
		switch (type)
		{
			case EnumStageType.UI:
				ModuleManager.Show(ModuleType.LOGIN_PANEL);
				break;
			default:
				Debug.Log("StageManager.Show(" + type + "): this stage is not part of this build yet");
				break;
		}
	}
}
