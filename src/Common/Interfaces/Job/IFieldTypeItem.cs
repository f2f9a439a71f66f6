namespace Common.Interfaces.Job
{
    /// <summary>
    /// Message field kind that checks its cutting pattern.
    /// </summary>
    public interface IFieldTypeItem
    {
        void CheckCuttingPattern();
    }
}
