using System.Collections.ObjectModel;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Multi-selection parameter that reports items it unchecks.
    /// </summary>
    public interface IParamSetExtended : IParamSet
    {
        ObservableCollection<IParamSetItem> Set { get; }
        event StringArgEventHandler SetItemChecked;
        event StringArgEventHandler SetItemUnchecked;
    }
}
