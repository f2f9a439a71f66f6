using System.IO;
using System.Windows;
using System.Windows.Xps.Packaging;
using UIController.WindowsInterfaces;

namespace IVS_UI.Views.Popups
{
    /// <summary>
    /// Interaction logic for OperationManualPopup.xaml
    /// </summary>
    public partial class OperationManualPopup : BasePopup, IOperationManualPopup
    {
        public OperationManualPopup(string path)
        {
            InitializeComponent();
            // The manual is opened read-only and closed with the window; a missing file leaves the
            // viewer empty.
            if (path != null && File.Exists(path))
            {
                _document = new XpsDocument(path, FileAccess.Read);
                ManualViewer.Document = _document.GetFixedDocumentSequence();
            }
            Closed += (sender, e) =>
            {
                if (_document != null)
                {
                    _document.Close();
                }
            };
        }

        private readonly XpsDocument _document;
    }
}
