using System.Collections.ObjectModel;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Label of an expression: the fields and results it refers to.
    /// </summary>
    public interface ILabel
    {
        int Key { get; set; }
        int ParsedParamId { get; }
        ObservableCollection<object> ReferedFields { get; }
        ObservableCollection<IResultElementType> ResultItems { get; }
    }
}
