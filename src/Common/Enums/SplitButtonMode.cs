namespace Common.Enums
{
    /// <summary>
    /// How a split button behaves when pressed.
    /// </summary>
    public enum SplitButtonMode
    {
        /// <summary>
        /// Pressing the button picks one of its items, which then stays shown as selected.
        /// </summary>
        Select,
        /// <summary>
        /// Pressing the button opens its items as a context menu.
        /// </summary>
        Context,
        /// <summary>
        /// Pressing the button runs its command, as a plain button; while it holds items, it
        /// opens them for the one to run.
        /// </summary>
        Click,
        /// <summary>
        /// The main part runs the command and the arrow part opens the items.
        /// </summary>
        Dropdown,
        /// <summary>
        /// Pressing the button switches it on and off.
        /// </summary>
        SimpleToggle
    }
}
