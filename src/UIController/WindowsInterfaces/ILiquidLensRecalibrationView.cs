namespace UIController.WindowsInterfaces
{
    /// <summary>
    /// The liquid lens recalibration view (content of the main window); arguments: the job and whether the recalibration is automatic.
    /// </summary>
    public interface ILiquidLensRecalibrationView : IPlaceholderContentWindow
    {
    }
}
