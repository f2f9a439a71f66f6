namespace BaseInterfaces
{
    /// <summary>
    /// A properties view: the panel that edits the domain object given to it as its data context.
    /// </summary>
    public interface IPropertiesViewBase
    {
    }
}
