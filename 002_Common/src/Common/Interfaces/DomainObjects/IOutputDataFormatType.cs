namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Output data format of the job model.
    /// </summary>
    public interface IOutputDataFormatType
    {
    }
}
