namespace Common.Interfaces.Job.Base
{
    /// <summary>
    /// Marks the elements shown as items of the job tree.
    /// </summary>
    public interface ITreeItem
    {
    }
}
