using UnityEngine;

public enum EnumStageType
{
	UI,
	BATTLE,
	TEAM_BATTLE,
	LIMIT_BATTLE,
}

/// <summary>
/// Switches the game between its stages: the UI (lobby) and the battles. Each change closes every
/// screen under UIRoot, as the game's change of scene does. A battle stage ends an
/// earlier battle and puts a new BattleUI under UIRoot; the UI stage ends the
/// battle (BattleUI, the creatures, ActorRoot and ActorUIRoot cleared) and shows the lobby anew
/// (its data asked again: the rank and best scores a match changed).
/// </summary>
public class StageManager
{
	public static EnumStageType stage;
	private static GameObject _battleUI;

	public static void Show(EnumStageType type)
	{
		stage = type;
		foreach (Transform child in LayerManager.uiLayer)
		{
			AppModule module = child.GetComponent<AppModule>();
			if (module != null)
			{
				module.Destroy();
			}
		}
		switch (type)
		{
			case EnumStageType.UI:
				EndBattle();
				ModuleManager.Show(ModuleType.LOGIN_PANEL);
				break;
			default:
				StartBattle();
				break;
		}
	}

	private static void StartBattle()
	{
		EndBattle();
		BattleModel model = SingletonBase<BattleModel>.Instance;
		model.myID = LoginManager.playerId;
		model.mapType = (uint)GameConfig.GetMapType(model.mapID);
		model.MyInfo = null;
		model.players.Clear();
		_battleUI = new GameObject("BattleUI");
		_battleUI.transform.SetParent(LayerManager.uiLayer, false);
		_battleUI.AddComponent<BattleUI>();
	}

	private static void EndBattle()
	{
		if (_battleUI != null)
		{
			_battleUI.SetActive(false);
			Object.Destroy(_battleUI);
			_battleUI = null;
		}
		PetManager.Clear();
		PoolManager.Clear();
		foreach (Transform layer in new Transform[] { LayerManager.actorLayer, LayerManager.actorUILayer })
		{
			foreach (Transform child in layer)
			{
				Object.Destroy(child.gameObject);
			}
		}
	}
}
