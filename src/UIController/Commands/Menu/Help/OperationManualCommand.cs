/*
 * Opens a documentation file in the operation manual popup. The file is chosen by a help key
 * passed as the command parameter and resolved inside the version manager's documentation folder.
 * The command can always execute.
 */
using System;
using System.IO;
using System.Windows.Input;
using UIController.Base;
using UIController.WindowsInterfaces;
using Common.Interfaces.DialogWindows;

namespace UIController.Commands.Menu.Help
{
    public class OperationManualCommand : ICommand
    {
        private const string PACKTRACK_CALIBRATION = "Help.PackTrackCalibration";
        private const string GRADE_A_TEST_CHART = "Help.GradeATestChart";
        private const string OPERATION_MANUAL = "Help.OperationManual";


        public void Execute(object parameter)
        {
            var documentationFolder = WindowManager.Instance.UIControllerComponent.VersionManager.DocumentationFolder;
            string path = null;
            // The first two keys resolve to the same file name. A non-string or unknown parameter
            // leaves path null, and the popup receives it as is.
            switch (parameter as string)
            {
                case PACKTRACK_CALIBRATION:
                    path = Path.Combine(documentationFolder, "TempFile.xps");
                    break;
                case GRADE_A_TEST_CHART:
                    path = Path.Combine(documentationFolder, "TempFile.xps");
                    break;
                case OPERATION_MANUAL:
                    path = Path.Combine(documentationFolder, "DL.CODE User's Manual.xps");
                    break;
            }
            WindowManager.Instance.ShowWindow(typeof(IOperationManualPopup), new object[] { path });
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// The empty delegate lets the event be raised without a null check.
        /// </summary>
        public event EventHandler CanExecuteChanged = delegate { };
    }
}
