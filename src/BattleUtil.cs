using UnityEngine;

/// <summary>Server to client positions: the server's y runs down, the client's up.</summary>
public static class BattleUtil
{
    public static Vector3 ToClientPos(float x, float y, Vector3 pos)
    {
        pos.Set(x, -y, 0);
        return pos;
    }
}

public static class GameObjectUtil
{
    public static void SetScale(Transform t, float x, float y, float z)
    {
        t.localScale = new Vector3(x, y, z);
    }

    public static void AddChild(Transform parent, Transform child)
    {
        child.SetParent(parent, false);
    }
}

public static class ColorUtil
{
    public static readonly Color TRANSPARENT = new Color(1, 1, 1, 0);
}

/// <summary>The hint ring under a creature (Ring/&lt;type&gt;): own or harmless, weaker, equal, stronger.</summary>
public class HintRingType
{
    public const uint SELF = 1;
    public const uint LOW = 2;
    public const uint SAME = 3;
    public const uint HIGH = 4;
}
