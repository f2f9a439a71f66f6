namespace Common.Interfaces.Job
{
    /// <summary>
    /// Field type item of the job model.
    /// </summary>
    public interface IFieldTypeItem
    {
    }
}
