/// <summary>
/// Button layouts of an alert: a confirm button alone, or confirm and cancel. The files spell
/// some layouts several ways; those spellings name one layout.
/// </summary>
public enum EnumAlertStyle
{
    CONFIRM,
    ONEBTN = CONFIRM,
    CONFIRM_CANCEL,
    DOUBLE = CONFIRM_CANCEL,
    Double = CONFIRM_CANCEL,
    /// <summary>A centred question with confirm and cancel.</summary>
    CENTER,
    /// <summary>A single blue confirm button.</summary>
    BLUE_BUYI,
}
