using UnityEngine;

/// <summary>
/// The lobby's relation button (BtnRelation), kept by LoginPanel.BtnRelation for other screens;
/// nothing in the program calls it yet.
/// </summary>
public class RelationButton : MonoBehaviour
{
}
