using UnityEngine;

/// <summary>
/// Fairy attack: fairyAttackEvent tells listeners that fairies left or came back.
/// </summary>
public class FairyAttackControl : MonoBehaviour
{
    public delegate void FairyAttackEvent();
#pragma warning disable 67
    public static event FairyAttackEvent fairyAttackEvent;
#pragma warning restore 67
}
