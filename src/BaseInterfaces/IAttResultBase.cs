namespace BaseInterfaces
{
    /// <summary>
    /// Tool results of one acquisition, as parsed from the device's results stream.
    /// </summary>
    public interface IAttResultBase
    {
    }
}
