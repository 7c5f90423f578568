using UnityEngine;

// TEMPORARY placeholder so the team views compile until the friends area lands its own
// ShowPlayerProfileUtil; this file goes when main brings that one.
public class ShowPlayerProfileUtil : MonoBehaviour
{
    public ulong Id;
}
