using UnityEngine;

/// <summary>
/// The roots the game puts its objects under, each a root object of the scene, made on first use:
/// "UIRoot" holds the panels (UIRoot/LoginPanel/...), "TopUIRoot" the alerts and pop-ups over
/// them, "ActorRoot" the battle's creatures and effects, "ActorUIRoot" the UI that follows them.
/// </summary>
public static class LayerManager
{
    private static Transform _uiLayer;
    private static Transform _topUILayer;
    private static Transform _actorLayer;
    private static Transform _actorUILayer;

    public static Transform uiLayer
    {
        get { return Layer(ref _uiLayer, "UIRoot"); }
    }

    public static Transform topUILayer
    {
        get { return Layer(ref _topUILayer, "TopUIRoot"); }
    }

    public static Transform actorLayer
    {
        get { return Layer(ref _actorLayer, "ActorRoot"); }
    }

    public static Transform actorUILayer
    {
        get { return Layer(ref _actorUILayer, "ActorUIRoot"); }
    }

    private static Transform Layer(ref Transform layer, string name)
    {
        if (layer == null)
        {
            layer = new GameObject(name).transform;
        }
        return layer;
    }
}
