namespace Common.Interfaces.Statistics
{
    /// <summary>
    /// Variable visibility item of the job model.
    /// </summary>
    public interface IVariableVisibilityItem
    {
    }
}
