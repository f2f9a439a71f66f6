namespace Common.Interfaces.Job.Base
{
    /// <summary>
    /// Subordinate child of the job model.
    /// </summary>
    public interface ISubordinateChild
    {
    }
}
