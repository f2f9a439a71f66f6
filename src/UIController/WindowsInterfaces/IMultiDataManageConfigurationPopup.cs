using System;

namespace UIController.WindowsInterfaces
{
    /// <summary>
    /// The popup that manages the configurations of a multidata cluster.
    /// </summary>
    public interface IMultiDataManageConfigurationPopup
    {
        object DataContext { get; set; }
        bool? ShowDialog();
        event EventHandler Closed;
    }
}
