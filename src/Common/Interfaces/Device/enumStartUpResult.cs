/*
 * Startup outcome, with explicit values 0 to 2 from ok to failed.
 */
namespace Common.Interfaces.Device
{
    public enum enumStartUpResult
    {
        StartUpOk = 0,
        StartUpJobNotLoaded = 1,
        StartUpFailed = 2
    }
}
