namespace Common.Enums
{
    /// <summary>
    /// This enumerative type is used to indicate whether a parameter or
    /// an element (node, leaf) in the schema is adjustable through using
    /// the adjust button in the GUI.
    /// </summary>
    public enum AdjustabilityTypes
    {
        /// <summary>
        /// The element is not adjustable through the adjust button.
        /// </summary>
        Not_adjustable = 0,
        /// <summary>
        /// The element is adjustable through the adjust button.
        /// </summary>
        Adjustable = 1
    }
}
