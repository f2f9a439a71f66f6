namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Abstract task tree of the job model.
    /// </summary>
    public interface IAbstractTaskTreeType
    {
    }
}
