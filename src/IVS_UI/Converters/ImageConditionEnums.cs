namespace IVS_UI.Converters
{
    /// <summary>
    /// Where the device takes its image condition from (the value ImagesConditionSourceConverter
    /// receives as values[1]).
    /// </summary>
    public enum IvsImageConditionSource
    {
        FPGA,
        Camera
    }

    /// <summary>
    /// Keys of the image condition parameter-set options that ImagesConditionSourceConverter hides
    /// for the current source.
    /// </summary>
    public enum ParameterSetValues
    {
        FPGAprogrammed,
        FPGANotProgrammed,
        CameraDetected,
        CameraNotDetected
    }
}
