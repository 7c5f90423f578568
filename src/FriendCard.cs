/// <summary>
/// A row of a friend list page: Open shows its entry (or hides it when it has none), Close ends it.
/// </summary>
public abstract class FriendCard : UnityEngine.MonoBehaviour
{
    public abstract void Open();

    public abstract void Close();
}
