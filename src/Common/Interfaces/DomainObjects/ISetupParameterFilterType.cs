namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Setup parameters of a filter.
    /// </summary>
    public interface ISetupParameterFilterType : ISetupParameter
    {
    }
}
