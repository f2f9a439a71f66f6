/*
 * Callbacks for a changed parameter's name with its container, and for one string.
 */
namespace Common.Interfaces.DomainObjects
{
    public delegate void ParamChangedEventHandler(string parameterName, IParamTool<string, object> parameterSerializationBaseParentObject);
    public delegate void StringArgEventHandler(string value);
}
