/*
 * Hosts the PackTrack calibration for one job. The view model is built before InitializeComponent
 * and becomes the DataContext. It follows the job's events only while the view is loaded, and the
 * filmstrip is started on the first load alone. RestoreUI brings the calibration tab back, and
 * Dispose releases the view model and the vision control.
 */
using System.Windows;
using BaseInterfaces;
using UIController.ViewModels.PackTrackCalibration;
using UIController.WindowsInterfaces;

namespace IVS_UI.Views.PackTrackCalibration
{
    /// <summary>
    /// Interaction logic for PackTrackModeView.xaml: the PackTrack calibration of the job's
    /// device.
    /// </summary>
    public partial class PackTrackModeView : BaseViewControl, IPackTrackView
    {
        private readonly PackTrackViewModel _viewModel;
        private readonly IJobBase _job;
        /// <summary>
        /// Cleared on the first Loaded, so a view that is unloaded and shown again resubscribes
        /// without starting the filmstrip a second time.
        /// </summary>
        private bool _firstTimeLoaded = true;

        public PackTrackModeView(IJobBase job, IMainWindow mainWindow, IImageAcquisitionRecipeBase defaultRecipe)
        {
            _job = job;
            _viewModel = new PackTrackViewModel(mainWindow, job, defaultRecipe);
            InitializeComponent();
            DataContext = _viewModel;
            Loaded += OnLoaded;
            Unloaded += OnUnloaded;
        }

        public void RestoreUI()
        {
            _viewModel.IsCalibrationTabItemSelected = true;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            _viewModel.SubscribeToEvents(_job);
            // Live images run from the first load on, so a chart image is there to calibrate on.
            if (_firstTimeLoaded)
            {
                _firstTimeLoaded = false;
                _viewModel.RunFilmstrip();
            }
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            _viewModel.UnsubscribeFromEvents();
        }

        public override void Dispose()
        {
            _viewModel.Dispose();
            VisionControl.Dispose();
        }
    }
}
