/*
 * Code-behind for a WPF properties panel that adapts its PPI and autolearn controls to the lens
 * type and to whether an environment was supplied. The constructor sets the data context, builds
 * the XAML, picks the button visibilities, and binds the environment's "ppi" item to the PPI
 * control and the environment itself to the acquire button's command parameter. It then shows the
 * PPI expander and lowers the ppi parameter's visibility state to Disabled. The kernel commands
 * reference lives only until the control unloads.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using BaseInterfaces;
using UIController.Helpers;
using Common.Interfaces.Plugin;
using BaseInterfaces.Enums;

namespace MatrixMasterPlugin.PropertiesView
{
   /// <summary>
   /// Logique d'interaction pour ImageAcquisitionRecipeProperties.xaml
   /// </summary>
   public partial class ImageAcquisitionRecipeProperties : UserControl,IImageAcquisitionRecipeProperties
   {
      /// <summary>
      /// The environment may be null, in which case the PPI button is hidden and both bindings get
      /// a null source.
      /// </summary>
      public ImageAcquisitionRecipeProperties(IJobBase job, IEnvironmentBase environment,IHardwareInfoBase hardwareInfo,IKernelCommands kernelCommands, object propertyViewDataContext)
      {
         KernelCommands = kernelCommands;
         DataContext = propertyViewDataContext;

         // The named elements used below exist only after InitializeComponent, so every visibility
         // and binding step must come after it.
         InitializeComponent();

         if (hardwareInfo.LensType == EnumLensType.AutomatedAdjust)
            FocusAutolearnCommandButton.Visibility = Visibility.Visible;
         else
            FocusAutolearnCommandButton.Visibility = Visibility.Hidden;

         if (environment != null)
         {            
            // The PPI acquire button needs both an environment and a Fixed lens, and is hidden
            // otherwise.
            if (hardwareInfo.LensType == EnumLensType.Fixed)
               AcquirePPICommandButton.Visibility = Visibility.Visible;
            else
               AcquirePPICommandButton.Visibility = Visibility.Hidden;
         }
         else
            AcquirePPICommandButton.Visibility = Visibility.Hidden;

         Binding ppiBinding = new Binding();
         ppiBinding.Source = environment != null ? environment["ppi"] : null;
         ppiBinding.Mode = BindingMode.OneWay;
         PPIControl.SetBinding(DrabeVan.Controls.PropertyViewControls.ParamControl.ContextItemProperty, ppiBinding);

         Binding environmentBinding = new Binding();
         environmentBinding.Source = environment;            
         environmentBinding.Mode = BindingMode.OneWay;
         AcquirePPICommandButton.SetBinding(Button.CommandParameterProperty, environmentBinding);

         // The expander shows if the ppi parameter is Enabled or the acquire button is visible;
         // this must run before the next step, which overwrites that state.
         if ((environment != null && (environment["ppi"] as Common.Interfaces.DomainObjects.IParam).VisibilityState == Common.Enums.VisibilityState.Enabled) ||
             AcquirePPICommandButton.Visibility == Visibility.Visible)
            PPIExpander.Visibility = Visibility.Visible;
         else
            PPIExpander.Visibility = Visibility.Hidden;

         // Any ppi state other than Not_visible, such as Enabled, becomes Disabled here.
         if (environment != null && (environment["ppi"] as Common.Interfaces.DomainObjects.IParam).VisibilityState != Common.Enums.VisibilityState.Not_visible)
         (environment["ppi"] as Common.Interfaces.DomainObjects.IParam).VisibilityState = Common.Enums.VisibilityState.Disabled;
         
         // Unloading drops the kernel commands reference held by this view.
         Unloaded += OnPvUnloaded;
      }

      private void OnPvUnloaded(object sender, RoutedEventArgs e)
      {
         KernelCommands = null;
      }

      public IKernelCommands KernelCommands { get; set; }

      
   }

  
}
