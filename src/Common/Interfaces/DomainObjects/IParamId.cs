/*
 * Carries a settable integer identifier, used by image acquisition recipes.
 */
namespace Common.Interfaces.DomainObjects
{
    public interface IParamId
    {
        int ParamId { get; set; }
    }
}
