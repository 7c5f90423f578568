using UnityEngine;

/// <summary>
/// Debug switch for room tests, placed by hand in a debug scene (none in this program, so Instance
/// stays null): with IsUseDebugAcc each login goes as a fresh guest.
/// </summary>
public class RoomDebugMgr : MonoBehaviour
{
	public static RoomDebugMgr Instance;
	public bool IsUseDebugAcc;

	void Awake()
	{
		Instance = this;
	}
}
