using System;
using System.Collections.Generic;
using System.Windows;
using AbstractTaskTreeControl;
using ApplicationConfiguration;
using BaseInterfaces;
using Managers;
using UIController.Base;
using UIController.ViewModels.JobConfigurationMode;
using UIController.WindowsInterfaces;

namespace IVS_UI.Views.JobConfigurationMode
{
    /// <summary>
    /// Interaction logic for JobConfigurationModeView.xaml: the job tree of the configuration
    /// session, the image with its tools and results, and the properties view of the selected
    /// item.
    /// </summary>
    public partial class JobConfigurationModeView : BaseViewControl, IConfigurationView
    {
        private const string IMAGE_FILES_FILTER = "Image (*.bmp;*.jpg;*.png;*.tif)|*.bmp;*.jpg;*.png;*.tif";

        private readonly JobConfigurationModeViewModel _viewModel;
        private readonly IJobBase _job;

        /// <summary>
        /// The job comes from the synchronization information of the session that was opened.
        /// The view model takes its step from the steps manager when the first step is selected
        /// on Loaded (a step number set beforehand would make it skip that first selection, and
        /// with it the recipe and cropping grid setup of the step), so selectedStepNumber is not
        /// preset.
        /// </summary>
        public JobConfigurationModeView(int selectedStepNumber, ISynchronizationInformationExtended synchronizationInformation, IMainWindow mainWindow, bool isAutomatic, IImageAcquisitionRecipeBase defaultRecipe)
        {
            InitializeComponent();
            _job = synchronizationInformation.CurrentJob;
            _viewModel = new JobConfigurationModeViewModel(mainWindow, _job, defaultRecipe);
            AbstractTaskTreeControl.GetDomainObjectPropertyView += OnGetDomainObjectPropertyView;
            AbstractTaskTreeControl.PropertiesViewChanged += OnPropertiesViewChanged;
            // A tool dropped on another in the tree goes under it on the image too; a tool picked
            // on the image is selected in the tree.
            AbstractTaskTreeControl.DragDropTool += OnAttControlDragDropTool;
            _viewModel.CurrentIptChanged += AbstractTaskTreeControl.SetSelectedIpt;
            DataContext = _viewModel;
            // The step the user selects shows its action buttons (the job content of the step).
            StepsExpander.ViewModel.StepButtonSelectionChanged += (sender, e) => StepContentPresenter.Content = e.Content;
            // Images and results from the device reach the view model while the view is shown;
            // the first step is selected once the view model follows the steps manager.
            Loaded += (sender, e) =>
            {
                _viewModel.SubscribeToEvents(_job);
                if (StepsExpander.ViewModel.FirstStepSubItems != null)
                {
                    StepsExpander.ViewModel.FirstStepIsSelected = true;
                }
            };
            Unloaded += (sender, e) => _viewModel.UnsubscribeFromEvents();
        }

        public void RestoreUI()
        {
            _viewModel.UpperTabsUiReset();
        }

        private IPropertiesViewBase OnGetDomainObjectPropertyView(object choiceDomainObject, object dataContextDomainObject, string family, string model)
        {
            return _viewModel.GetPropertyView(choiceDomainObject, family, model);
        }

        /// <summary>
        /// The image file the user picks goes through the vision control to the view model
        /// (LoadImageFromDisk), which sends it to the device and adds it to the filmstrip.
        /// </summary>
        private void LoadImageClick(object sender, RoutedEventArgs e)
        {
            IList<string> fileNames;
            if (WindowManager.Instance.ShowOpenFileDialogBox(IMAGE_FILES_FILTER, out fileNames, false, SettingsManager.KnownProperties.FilmstripImageLoadPath)
                && fileNames != null && fileNames.Count > 0)
            {
                VisionControl.Commands.LoadImageFromFileCommand.Execute(fileNames[0]);
            }
        }

        private void OnAttControlDragDropTool(object sender, EventArgs e)
        {
            var arg = (DropToolInAttArgs)e;
            _viewModel.SetVisionToolChild(arg.ParentIptKay, arg.ChildIptKay);
        }

        private void OnPropertiesViewChanged(object sender, EventArgs e)
        {
            PropertiesPresenter.Content = ((IPropertiesViewContainer)sender).PropertiesView;
        }

        public override void Dispose()
        {
            // As the monitor view does: Unloaded comes only after the command that leaves this
            // view has started the next session, whose job the view model must not load.
            _viewModel.UnsubscribeFromEvents();
            AbstractTaskTreeControl.GetDomainObjectPropertyView -= OnGetDomainObjectPropertyView;
            AbstractTaskTreeControl.PropertiesViewChanged -= OnPropertiesViewChanged;
            AbstractTaskTreeControl.DragDropTool -= OnAttControlDragDropTool;
            _viewModel.CurrentIptChanged -= AbstractTaskTreeControl.SetSelectedIpt;
            PropertiesPresenter.Content = null;
            StepContentPresenter.Content = null;
            StepsExpander.Dispose();
            _viewModel.Dispose();
            VisionControl.Dispose();
        }
    }
}
