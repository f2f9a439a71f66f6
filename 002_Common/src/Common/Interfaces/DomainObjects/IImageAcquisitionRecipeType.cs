namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Image acquisition recipe of the job model.
    /// </summary>
    public interface IImageAcquisitionRecipeType
    {
    }
}
