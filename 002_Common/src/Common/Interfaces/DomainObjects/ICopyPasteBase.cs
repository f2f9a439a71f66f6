namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Copy paste base of the job model.
    /// </summary>
    public interface ICopyPasteBase
    {
    }
}
