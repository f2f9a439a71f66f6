namespace Common.Interfaces.Job.Base
{
    /// <summary>
    /// Paramount child of the job model.
    /// </summary>
    public interface IParamountChild
    {
    }
}
