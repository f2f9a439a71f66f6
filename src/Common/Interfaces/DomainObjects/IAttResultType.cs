using System.Collections.ObjectModel;
using BaseInterfaces;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Results of the tools of one acquisition, parsed from the results XML.
    /// </summary>
    public interface IAttResultType : IAttResultBase, ISerializable
    {
        ObservableCollection<IToolResultType> ToolResults { get; }
    }
}
