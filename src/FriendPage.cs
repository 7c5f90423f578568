/// <summary>
/// Abstract base for friend-screen pages: initialisation, showing or hiding, and refreshing.
/// </summary>
public abstract class FriendPage : UnityEngine.MonoBehaviour
{
    protected FriendPage() {}
    
    public abstract void OnAwake();
    
    public abstract void Open(bool show);
    
    public abstract void Refresh();
}
