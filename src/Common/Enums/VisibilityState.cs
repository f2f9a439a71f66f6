namespace Common.Enums
{
    /// <summary>
    /// Enumeration for IXPath nodes visibility. Is used to show/hide/set to default nodes on the datamodel.
    /// </summary>
    public enum VisibilityState
    {
        /// <summary>
        /// The element is visible.
        /// </summary>
        Enabled = 0,
        /// <summary>
        /// The element is visible and locked.
        /// </summary>
        Disabled = 1,
        /// <summary>
        /// The element is invisible.
        /// </summary>
        Not_visible = 2
    }
}
