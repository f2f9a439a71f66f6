/*
 * Code-behind for a WPF properties panel with no logic of its own: it stores the supplied data
 * context and kernel commands, builds the XAML, and clears the kernel commands reference when the
 * control unloads.
 */
using System.Windows;
using System.Windows.Controls;
using BaseInterfaces;
using UIController.Helpers;
using Common.Interfaces.Plugin;

namespace MatrixMasterPlugin.PropertiesView
{

   /// <summary>
   /// Logique d'interaction pour OneDDecoderToolProperties.xaml
   /// </summary>
   public partial class OneDDecoderToolProperties : UserControl, IOneDDecoderToolProperties
   {
      public OneDDecoderToolProperties(IJobBase job, IEnvironmentBase environment, IHardwareInfoBase hardwareInfo,
         IKernelCommands kernelCommands, object propertyViewDataContext)
      {
         DataContext = propertyViewDataContext;
         KernelCommands = kernelCommands;

         InitializeComponent();

         Unloaded += OnPvUnloaded;
      }

      /// <summary>
      /// From this point KernelCommands is null, so code reading it after unload must handle null.
      /// </summary>
      private void OnPvUnloaded(object sender, RoutedEventArgs e)
      {
         KernelCommands = null;
      }

      public IKernelCommands KernelCommands { get; set; }
   }
}
