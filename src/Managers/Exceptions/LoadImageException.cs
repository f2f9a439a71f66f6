namespace Managers.Exceptions
{
    /// <summary>
    /// Thrown when an image cannot be loaded.
    /// </summary>
    public class LoadImageException : ManagersException
    {
        public LoadImageException()
        {
        }
    }
}
