/*
 * Declares an encoder sensor whose integer EncoderType is paired with a change event; the caller
 * supplies its selectable inputs through InputsContext.
 */
using System;
using System.Collections.ObjectModel;
using Common.Interfaces.Job.Base;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Encoder sensor of the operating mode.
    /// </summary>
    public interface IEncoderSensorType : IParamountChild
    {
        int EncoderType { get; set; }
        ObservableCollection<IInputType> InputsContext { get; set; }
        event EventHandler EncoderTypeValueChanged;
        void HardcodeVisibilityManaging();
    }
}
