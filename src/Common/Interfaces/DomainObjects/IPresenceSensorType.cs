using System.Collections.ObjectModel;
using Common.Interfaces.Job.Base;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Presence sensor of the operating mode.
    /// </summary>
    public interface IPresenceSensorType : IParamountChild
    {
        ObservableCollection<IInputType> InputsContext { get; set; }
    }
}
