using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The loading screen of the start: one title line (login progress, network trouble). Made on
/// first use as SceneLoadingPanel under the UI layer, with a Title Text.
/// </summary>
public class SceneLoadingPanel : MonoBehaviour
{
	private static SceneLoadingPanel _instance;

	public static SceneLoadingPanel Instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject go = new GameObject("SceneLoadingPanel");
				go.transform.SetParent(LayerManager.uiLayer, false);
				_instance = go.AddComponent<SceneLoadingPanel>();
			}
			return _instance;
		}
	}

	public void SetTitle(string title)
	{
		gameObject.SetActive(true);
		transform.Find("Title").GetComponent<Text>().text = title;
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
