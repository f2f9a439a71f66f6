/*
 * Plugin entry point that MEF exports as IPluginInterface so a host can discover it. It reports
 * which referenced assemblies the host must supply, maps each properties-view interface type to
 * the concrete WPF view class that implements it, and pulls embedded resources out of the
 * assembly: online help files, language dictionaries for a culture, and the job deployment schema.
 * Resources are selected by substring tests on manifest resource names, where dots separate the
 * folder parts of each name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using PluginInterface;
using UIController.Helpers;
using System.Reflection;
using System.IO;
using System.Globalization;
using Common.Interfaces;
using System.Linq;

namespace MefPrismDemoModuleA
{
   /// <summary>
   /// The Export attribute registers this class under the IPluginInterface contract, so a MEF
   /// container can create it without a direct reference.
   /// </summary>
   [Export(typeof(IPluginInterface))]
   public class MefPrismDemoModuleA : IPluginInterface
   {
      /// <summary>
      /// Both folder markers end with a dot because embedded resource names join their folders with
      /// dots, so a name such as Root.Languages.en.xml contains "Languages.".
      /// </summary>
      private const string LANGUAGES_FOLDER_NAME = "Languages.";
      private const string HELP_ONLINE_FOLDER_NAME="OnlineHelp.";

      #region IPluginInterface Members

      /// <summary>
      /// Builds the list from this assembly's recorded references, keeping only those whose simple
      /// name is one of three fixed names. A reference not among them is skipped, and if none are
      /// referenced the list is empty.
      /// </summary>
      public IList<AssemblyName> GetRequiredKernelAssemblies()
      {
         IList<AssemblyName> referencedList = new List<AssemblyName>();

         foreach (var referenced in Assembly.GetExecutingAssembly().GetReferencedAssemblies())
         {
            // The comparison is exact and case-sensitive on the simple name, so version or culture
            // differences do not affect the match.
            if (referenced.Name == "Localization" || referenced.Name == "BaseInterfaces" || referenced.Name == "DrabeVan")
               referencedList.Add(referenced);
         }

         return referencedList;
      }

      /// <summary>
      /// Walks a chain of exact type comparisons and returns the first matching view class. An
      /// interface not listed, including one derived from a listed interface, falls through to
      /// null, which the caller must handle. Adding a new view means adding a branch here.
      /// </summary>
      public Type GetDomainObjectPropertyViewType(Type propertiesViewInterfaceType, string family, string model)
      {
         if (propertiesViewInterfaceType == typeof(IOneDDecoderToolProperties))
            return typeof(MatrixMasterPlugin.PropertiesView.OneDDecoderToolProperties);
         else if (propertiesViewInterfaceType == typeof(ITwoDDecoderToolProperties))
            return typeof(MatrixMasterPlugin.PropertiesView.TwoDDecoderToolProperties);
         else if (propertiesViewInterfaceType == typeof(IFilterToolProperties))
            return typeof(MatrixMasterPlugin.PropertiesView.FilterToolProperties);
         else if (propertiesViewInterfaceType == typeof(IPostalCodesDecoderToolProperties))
            return typeof(MatrixMasterPlugin.PropertiesView.PostalCodesDecoderToolProperties);
         else if (propertiesViewInterfaceType == typeof(IImageAcquisitionRecipeProperties))
            return typeof(MatrixMasterPlugin.PropertiesView.ImageAcquisitionRecipeProperties);
         else if (propertiesViewInterfaceType == typeof(IAcquisitionTriggerProperties))
            return typeof(MatrixMasterPlugin.PropertiesView.AcquisitionTriggerProperties);
         else if (propertiesViewInterfaceType == typeof(IReadingPhaseOnProperties))
            return typeof(MatrixMasterPlugin.PropertiesView.ReadingPhaseOnProperties);
         else if (propertiesViewInterfaceType == typeof(IAttGroupPropertyView))
            return typeof(MatrixMasterPlugin.PropertiesView.AttGroupPropertyView);
         else if (propertiesViewInterfaceType == typeof(IReadingPhaseOffProperties))
            return typeof(MatrixMasterPlugin.PropertiesView.ReadingPhaseOffProperties);
         else if (propertiesViewInterfaceType == typeof(IOperatingModeProperties))
            return typeof(MatrixMasterPlugin.PropertiesView.OperatingModeProperties);
         else if (propertiesViewInterfaceType == typeof(IFtpClientChannelPropertiesView))
            return typeof(MatrixMasterPlugin.PropertiesView.ChannelInputPropertiesView.FtpClientChannelPropertiesView);
         else if (propertiesViewInterfaceType == typeof(ISerialChannelPropertiesView))
            return typeof(MatrixMasterPlugin.PropertiesView.ChannelInputPropertiesView.SerialChannelPropertiesView);
         else if (propertiesViewInterfaceType == typeof(ITcpClientChannelProperiesView))
            return typeof(MatrixMasterPlugin.PropertiesView.ChannelInputPropertiesView.TcpClientChannelProperiesView);
         else if (propertiesViewInterfaceType == typeof(ITcpServerChannelPropertiesView))
            return typeof(MatrixMasterPlugin.PropertiesView.ChannelInputPropertiesView.TcpServerChannelPropertiesView);
         else if (propertiesViewInterfaceType == typeof(IUdpCkientChannelPropertiesView))
            return typeof(MatrixMasterPlugin.PropertiesView.ChannelInputPropertiesView.UdpCkientChannelPropertiesView);
         else if (propertiesViewInterfaceType == typeof(IEncoderSensorPropertiesView))
            return typeof(MatrixMasterPlugin.PropertiesView.EncoderSensorPropertiesView);
         else if (propertiesViewInterfaceType == typeof(IPresenceSensorPropertiesView))
            return typeof(MatrixMasterPlugin.PropertiesView.PresenceSensorPropertiesView);
         else if (propertiesViewInterfaceType == typeof(IImagesSavingPropertiesView))
            return typeof(MatrixMasterPlugin.PropertiesView.ImagesSavingPropertiesView);
         else if (propertiesViewInterfaceType == typeof(IImagesDispatcherProperties))
            return typeof(MatrixMasterPlugin.PropertiesView.ImagesDispatcherProperties);
         else if (propertiesViewInterfaceType == typeof(IInputPropertiesView))
            return typeof(MatrixMasterPlugin.PropertiesView.ChannelInputPropertiesView.InputPropertiesView);
         else if (propertiesViewInterfaceType == typeof(IOutputPropertiesView))
            return typeof(MatrixMasterPlugin.PropertiesView.OutputPropertiesView);
         else if (propertiesViewInterfaceType == typeof(IOutputMessagePropertiesView))
            return typeof(MatrixMasterPlugin.PropertiesView.OutputMessagePropertiesView);
         else if (propertiesViewInterfaceType == typeof(IDiagnosticMessagePropertiesView))
            return typeof(MatrixMasterPlugin.PropertiesView.DiagnosticMessagePropertiesView);
         else if (propertiesViewInterfaceType == typeof(IGeneralAttSettingsPropertiesView))
            return typeof(MatrixMasterPlugin.PropertiesView.GeneralAttSettingsPropertiesView);
         else if (propertiesViewInterfaceType == typeof(IEmptyPropertyView))
            return typeof(MatrixMasterPlugin.PropertiesView.EmptyPropertyView);
         else if (propertiesViewInterfaceType == typeof(IEthernetIpChannelPropertiesView))
            return typeof(MatrixMasterPlugin.PropertiesView.ChannelInputPropertiesView.EthernetIpChannelPropertiesView);            
         else if (propertiesViewInterfaceType == typeof(IModbusClientChannelPropertiesView))
            return typeof(MatrixMasterPlugin.PropertiesView.ChannelInputPropertiesView.ModbusClientChannelPropertiesView);
         else if (propertiesViewInterfaceType == typeof(IModbusServerChannelPropertiesView))
            return typeof(MatrixMasterPlugin.PropertiesView.ChannelInputPropertiesView.ModbusServerChannelPropertiesView);            
         else if (propertiesViewInterfaceType == typeof(IProfinetIOChannelPropertiesView))
            return typeof(MatrixMasterPlugin.PropertiesView.ChannelInputPropertiesView.ProfinetIOChannelPropertiesView);
         else if (propertiesViewInterfaceType == typeof(IHmsFieldbusChannelPropertiesView))
            return typeof(MatrixMasterPlugin.PropertiesView.ChannelInputPropertiesView.HmsFieldbusChannelPropertiesView);
         else if (propertiesViewInterfaceType == typeof(IResultAnalysisCollectionPropertyView))
            return typeof(MatrixMasterPlugin.PropertiesView.ResultAnalysisCollectionPropertyView);
         else if (propertiesViewInterfaceType == typeof(IResultAnalysisPresentationPropertyView))
            return typeof(MatrixMasterPlugin.PropertiesView.ResultAnalysisPresentationPropertyView);
         else if (propertiesViewInterfaceType == typeof(IResultAnalysisParcelPropertyView))
            return typeof(MatrixMasterPlugin.PropertiesView.ResultAnalysisParcelPropertyView);
         else if (propertiesViewInterfaceType == typeof(IResultAnalysisMatchCodePropertyView))
            return typeof(MatrixMasterPlugin.PropertiesView.ResultAnalysisMatchCodePropertyView);
         else
         return null;
      }

      /// <summary>
      /// Copies each manifest resource into its own MemoryStream and keeps only those whose name
      /// contains "OnlineHelp.", keyed by the full resource name.
      /// </summary>
      public IDictionary<string, MemoryStream> GetOnlineHelpFiles(CultureInfo cultureInfo)
      {
         // Resources come from the assembly that defines OneDDecoderToolProperties, which need not
         // be the executing assembly that DeploymentSchema reads.
         Assembly assembly = Assembly.GetAssembly(typeof(MatrixMasterPlugin.PropertiesView.OneDDecoderToolProperties));
         string[] resourceNames = assembly.GetManifestResourceNames();
         Dictionary<string, MemoryStream> resxToReturn = new Dictionary<string, MemoryStream>();
         foreach (string name in resourceNames)
         {
            MemoryStream ms = new MemoryStream();
            assembly.GetManifestResourceStream(name).CopyTo(ms);
            // CopyTo leaves the position at the end, so it is rewound to let the consumer read the
            // stream from the beginning.
            ms.Position = 0;
            if (name.Contains(HELP_ONLINE_FOLDER_NAME))
               resxToReturn.Add(name, ms);
         }
         return resxToReturn;
      }

      /// <summary>
      /// Selects resources whose name contains both "Languages." and the culture's name, wrapping
      /// each one in an XmlLanguageDictionary. The test is a plain substring test, so the culture
      /// "fr" also matches a resource named Root.Languages.fr-FR.xml, and several dictionaries can
      /// be returned for one culture.
      /// </summary>
      public IList<Common.Interfaces.ILanguageDictionary> GetLanguageDictionaries(CultureInfo cultureInfo)
      {
         Assembly assembly = Assembly.GetAssembly(typeof(MatrixMasterPlugin.PropertiesView.OneDDecoderToolProperties));
         string[] resourceNames = assembly.GetManifestResourceNames();
         List<Common.Interfaces.ILanguageDictionary> dictionaryDicToReturn = new List<Common.Interfaces.ILanguageDictionary>();
         foreach (string name in resourceNames)
         {
            if (name.Contains(LANGUAGES_FOLDER_NAME) && name.Contains(cultureInfo.ToString()))
            {
               // The resource stream is handed to the dictionary as is, without copying or closing
               // it here.
               Stream resoureceDictionaryStream = assembly.GetManifestResourceStream(name);
               dictionaryDicToReturn.Add(new Localization.XmlLanguageDictionary(resoureceDictionaryStream));
            }
         }
         return dictionaryDicToReturn;
      }

      /// <summary>
      /// Recomputed on every read: opens the embedded XSD and parses a SchemaVersion from it.
      /// </summary>
      public SchemaVersion DeploymentSchema
      {
         get
            {
            Assembly thisExe = Assembly.GetExecutingAssembly();
            // The expected name is the executing assembly's simple name followed by
            // ".JobSchema.xsd", so for an assembly named MefPrismDemoModuleA it is
            // MefPrismDemoModuleA.JobSchema.xsd, and renaming the assembly changes it.
            // GetManifestResourceStream returns null when no resource has that name.
            System.IO.Stream stream = thisExe.GetManifestResourceStream(thisExe.GetName().Name + ".JobSchema.xsd");
            return SchemaVersion.GetFromXsdSchemaStream(stream);
         }
      }

      #endregion
   }
}
