using UnityEngine;

/// <summary>
/// An emote that TopUI shows above an actor: ShareEmo is the object it copies.
/// </summary>
public class Emo
{
    public GameObject ShareEmo;
}
