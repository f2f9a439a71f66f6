namespace Common.Interfaces.Job.Base
{
    /// <summary>
    /// Tree item of the job model.
    /// </summary>
    public interface ITreeItem
    {
    }
}
