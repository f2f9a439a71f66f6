using System.Collections.Generic;
using System.Windows;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Item of a multi-selection parameter.
    /// </summary>
    public interface IParamSetItem
    {
        KeyValuePair<int, string> Item { get; }
        Visibility ItemVisiblity { get; set; }
        bool State { get; set; }
    }
}
