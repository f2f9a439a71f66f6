using System;

namespace UIController.WindowsInterfaces
{
    /// <summary>
    /// The popup that edits the custom parameters of the job.
    /// </summary>
    public interface ICustomParametersPopup
    {
        object DataContext { get; set; }
        bool? ShowDialog();
        event EventHandler Closed;
    }
}
