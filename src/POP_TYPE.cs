/// <summary>
/// Kinds of pop-up message. The files spell some kinds two ways; both spellings name one kind.
/// </summary>
public enum POP_TYPE
{
    NORMAL,
    Normal = NORMAL,
    TIPS,
    TIP = TIPS,
    MESSAGE,
    EVIL,
    JINBI,
    ITEM_TIPS_BOTTOM,
}
