namespace Common.Enums
{
    /// <summary>
    /// <para>This enumerative indicates if a specific command needs the offline image aquired before
    /// being executed on the device.</para>
    /// <para>The images acquired are then shown in the offline windows field.</para> 
    /// </summary>
    public enum NeedAcquireImageEnum
    {
        /// <summary>
        /// The command requires the image
        /// </summary>
        Enabled = 0,
        /// <summary>
        /// The command doesn't require the image
        /// </summary>
        Disabled = 1
    }
}
