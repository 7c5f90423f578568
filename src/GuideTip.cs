/*
 * Shows one shared tip panel, created from Guide/GuideTip on first access to UI and reused
 * afterwards. Show resizes it, sets its text and attaches it under the UI layer; Hide detaches it
 * without destroying it.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuideTip
{
    private static Transform _ui;

    private static Transform UI
    {
        get
        {
            if (_ui == null)
            {
                UnityEngine.GameObject go = ResourceManager.GetResource(AssetPathUtil.GetUI("Guide/GuideTip")) as UnityEngine.GameObject;
                _ui = GameObject.Instantiate<GameObject>(go).transform;
                _txt = _ui.FindChild("Text").GetComponent<Text>();
            }
            return _ui;
        }
    }
    private static Text _txt;

    public static void Show(string txt, float w = 300, float h = 111, float time = 2)
    {
        // UI must be read before _txt, because the getter sets _txt on first use.
        UIUtil.SetSize(UI.GetComponent<RectTransform>(), w, h);

        _txt.text = txt;
        UI.localPosition = new Vector3(75, 50);
        UI.localScale = Vector3.one;
        UI.SetParent(LayerManager.uiLayer, false);
    }

    public static void Hide()
    {
        UI.SetParent(null);
    }
}
