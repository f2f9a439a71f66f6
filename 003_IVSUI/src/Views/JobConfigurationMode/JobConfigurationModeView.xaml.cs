using System;
using BaseInterfaces;
using Managers;
using UIController.ViewModels.JobConfigurationMode;
using UIController.WindowsInterfaces;

namespace IVS_UI.Views.JobConfigurationMode
{
    /// <summary>
    /// Interaction logic for JobConfigurationModeView.xaml: the job tree of the configuration
    /// session and the properties view of the selected item.
    /// </summary>
    public partial class JobConfigurationModeView : BaseViewControl, IConfigurationView
    {
        private readonly JobConfigurationModeViewModel _viewModel;

        /// <summary>
        /// The job comes from the synchronization information of the session that was opened;
        /// selectedStepNumber is the configuration step shown first.
        /// </summary>
        public JobConfigurationModeView(int selectedStepNumber, ISynchronizationInformationExtended synchronizationInformation, IMainWindow mainWindow, bool isAutomatic, IImageAcquisitionRecipeBase defaultRecipe)
        {
            InitializeComponent();
            _viewModel = new JobConfigurationModeViewModel(mainWindow, synchronizationInformation.CurrentJob, defaultRecipe);
            _viewModel.SelectedStepNumber = selectedStepNumber;
            AbstractTaskTreeControl.GetDomainObjectPropertyView += OnGetDomainObjectPropertyView;
            AbstractTaskTreeControl.PropertiesViewChanged += OnPropertiesViewChanged;
            DataContext = _viewModel;
        }

        public void RestoreUI()
        {
            _viewModel.UpperTabsUiReset();
        }

        private IPropertiesViewBase OnGetDomainObjectPropertyView(object choiceDomainObject, object dataContextDomainObject, string family, string model)
        {
            return _viewModel.GetPropertyView(choiceDomainObject, family, model);
        }

        private void OnPropertiesViewChanged(object sender, EventArgs e)
        {
            PropertiesPresenter.Content = ((IPropertiesViewContainer)sender).PropertiesView;
        }

        public override void Dispose()
        {
            AbstractTaskTreeControl.GetDomainObjectPropertyView -= OnGetDomainObjectPropertyView;
            AbstractTaskTreeControl.PropertiesViewChanged -= OnPropertiesViewChanged;
            PropertiesPresenter.Content = null;
            _viewModel.Dispose();
        }
    }
}
