/*
 * Declares match-code data with caller-set inputs, a read-only acquisition value, and a refresh
 * that takes tool results and returns a bool.
 */
using System.Collections.ObjectModel;
using Common.Interfaces.Job.Base;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Match-code data of a result analysis.
    /// </summary>
    public interface IMatchCodeDataType : IParamountChild
    {
        ObservableCollection<IInputType> InputsContext { get; set; }
        int MatchCodeAquisition { get; }
        bool RefreshExpectedCodeContent(ObservableCollection<IToolResultType> toolResults);
    }
}
