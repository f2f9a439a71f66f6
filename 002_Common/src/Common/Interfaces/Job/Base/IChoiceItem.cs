namespace Common.Interfaces.Job.Base
{
    /// <summary>
    /// Choice item of the job model.
    /// </summary>
    public interface IChoiceItem
    {
    }
}
