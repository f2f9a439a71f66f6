namespace Common.Interfaces.Job.Base
{
    /// <summary>
    /// Referencable of the job model.
    /// </summary>
    public interface IReferencable
    {
    }
}
