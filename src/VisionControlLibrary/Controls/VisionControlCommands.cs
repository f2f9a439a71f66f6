/*
 * Builds the VisionControl's commands once, when the object is created, and exposes them as
 * read-only properties for binding. Each RelayCommand forwards execution to a VisionControl
 * method. Save, zoom in, zoom out and zoom to fit also take a CanExecute predicate. Dispose drops
 * every command and the control reference, so the properties return null afterwards.
 */
using System;
using System.Windows.Controls;
using Common.Interfaces;
using GalaSoft.MvvmLight.CommandWpf;
using UIController.Helpers;

namespace VisionControlLibrary.Controls
{
    public class VisionControlCommands : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Ссылка на текущий VisionControl
        /// </summary>
        private VisionControl _currentVisionControl;
        /// <summary>
        /// Команда на загрузку картинки
        /// </summary>
        private RelayCommand<string> _loadImageFromFileCommand;

        private RelayCommand<string> _saveImageCommand;

        private RelayCommand _zoomInCommand;
        private RelayCommand _zoomOutCommand;
        private RelayCommand _removeVisionToolCommand;
        private RelayCommand _zoomToFitCommand;
        private RelayCommand<ISimulatorDevice> _addImageToSimulatorFolderCommand;

        /// <summary>
        /// Only VisionControl-library code can create this object. A null control throws before any
        /// command exists.
        /// </summary>
        internal VisionControlCommands(VisionControl visionControl)
        {
            if (visionControl == null)
                throw new ArgumentNullException("visionControl");

            _currentVisionControl = visionControl;

            InitCommands();
        }

        /// <summary>
        /// Zoom to fit shares AllowZoomOut, so it is enabled under the same condition as zoom out.
        /// Load, remove-tool and add-to-simulator have no predicate, so RelayCommand always reports
        /// them executable. A change notification is raised for each command property.
        /// </summary>
        private void InitCommands()
        {
            _loadImageFromFileCommand = new RelayCommand<string>(_currentVisionControl.LoadImageFromFile);
            _saveImageCommand = new RelayCommand<string>(_currentVisionControl.SaveImage, AllowSave);
            _zoomInCommand = new RelayCommand(_currentVisionControl.ZoomIn, _currentVisionControl.AllowZoomIn);
            _zoomOutCommand = new RelayCommand(_currentVisionControl.ZoomOut, _currentVisionControl.AllowZoomOut);
            _zoomToFitCommand = new RelayCommand(_currentVisionControl.ZoomToFit, _currentVisionControl.AllowZoomOut);
            _removeVisionToolCommand = new RelayCommand(_currentVisionControl.RemoveSelectedTool);
            _addImageToSimulatorFolderCommand = new RelayCommand<ISimulatorDevice>(_currentVisionControl.AddImageToSimulatorFolder);

            RaisePropertyChanged("LoadImageFromFileCommand");
            RaisePropertyChanged("SaveImageCommand");
            RaisePropertyChanged("ZoomInCommand");
            RaisePropertyChanged("ZoomOutCommand");
            RaisePropertyChanged("ZoomToFitCommand");
            RaisePropertyChanged("RemoveVisionToolCommand");
            RaisePropertyChanged("AddImageToSimulatorFolderCommand");
        }

        public RelayCommand<string> LoadImageFromFileCommand
        {
            get { return _loadImageFromFileCommand; }
        }

        public RelayCommand<string> SaveImageCommand
        {
            get { return _saveImageCommand; }
        }

        /// <summary>
        /// The string parameter is ignored. Save is allowed only when the helper tools presenter is
        /// not Visible, nothing is playing (single or continuous) and an image is loaded. For
        /// example, with an image loaded but IsContinuousPlaying true, the result is false.
        /// </summary>
        private bool AllowSave(string str)
        {
            return _currentVisionControl != null 
                && _currentVisionControl.HelperToolsPresenterVisibility != System.Windows.Visibility.Visible
                && (_currentVisionControl.IsPlaying == false
                && _currentVisionControl.Image != null
                && !_currentVisionControl.IsContinuousPlaying);
        }

        public RelayCommand ZoomInCommand
        {
            get { return _zoomInCommand; }
        }

        public RelayCommand ZoomOutCommand
        {
            get { return _zoomOutCommand; }
        }

        public RelayCommand ZoomToFitCommand
        {
            get { return _zoomToFitCommand; }
        }

        public RelayCommand RemoveVisionToolCommand
        {
            get { return _removeVisionToolCommand; }
        }

        public RelayCommand<ISimulatorDevice> AddImageToSimulatorFolderCommand
        {
            get
            {
                return _addImageToSimulatorFolderCommand;
            }
        }

        /// <summary>
        /// After this, AllowSave returns false because _currentVisionControl is null.
        /// </summary>
        public void Dispose()
        {
            _loadImageFromFileCommand = null;
            _saveImageCommand = null;
            _zoomInCommand = null;
            _zoomOutCommand = null;
            _zoomToFitCommand = null;
            _removeVisionToolCommand = null;
            _addImageToSimulatorFolderCommand = null;
            _currentVisionControl = null;
        }
    }
}
