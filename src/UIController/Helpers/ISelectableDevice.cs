using System.Collections.Generic;
using Common.Interfaces.Device;

namespace UIController.Helpers
{
    /// <summary>
    /// A device (or cluster slave) the user can tick for a package upload, with whether the
    /// package fits it.
    /// </summary>
    public interface ISelectableDevice
    {
        bool IsCompatible { get; set; }
        IIVSDevice Device { get; }
        IIVSSlave Slave { get; }
        IList<ISelectableDevice> Slaves { get; }
        bool IsChecked { get; set; }
        bool IsBusy { get; }
        string Message { get; set; }
    }
}
