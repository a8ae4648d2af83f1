namespace GALRAVIO.Models
{
    /// <summary>
    /// How a register is shown and edited on the panel.
    /// </summary>
    public enum GuiType
    {
        None,
        NumericEditBox,
        TextEditBox,
        DropDown,
        DisplayOnly,
        NotApplicable,
        Timestamp,
        Hidden
    }
}
