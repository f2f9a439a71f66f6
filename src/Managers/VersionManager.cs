/*
 * Reads the product name, versions, description, manufacturer and release date from an
 * Autoupdater.config file next to the running assembly. It builds the shared per-machine data
 * folders from the manufacturer and product name. All values are loaded once in the constructor,
 * and the folder properties recompute their paths on each read.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml;

namespace Managers
{
	public class VersionManager
	{
		private const string INSTALLER_VERSION_FILE_NAME = "Autoupdater.config";
		private const string DOCUMENTATION_FOLDER_NAME = "Documentation";
		private const string DEVICES_PACKAGES_FOLDER_NAME = "DevicePackages";
		private const string SIMULATOR_FOLDER_NAME = "Simulator";

		public VersionManager()
		{
			var executingAssemblyPath = System.Reflection.Assembly.GetExecutingAssembly().Location;
			System.IO.FileInfo executingAssemblyFile = new FileInfo(executingAssemblyPath);
			// The config file is looked up in the same folder as the executing assembly, not the
			// working directory.
			string filePath=System.IO.Path.Combine(executingAssemblyFile.DirectoryName , INSTALLER_VERSION_FILE_NAME);
			getInformation(filePath);
			DocumentationFolderName=DOCUMENTATION_FOLDER_NAME;
			DevicePackagesFolderName=DEVICES_PACKAGES_FOLDER_NAME;
			SimulatorFolderName=SIMULATOR_FOLDER_NAME;
			
		}

		public string BundleProductNameWithFullVersionInfo
		{
			get
			{
				return BundleProductName.Replace(ReducedVersion,FullVersion);
			}
		}
		private void getInformation(string path)
		{
			var autoupdaterSettingsDocument = new XmlDocument();
			// With no resolver, external DTDs and entities referenced by the file are not fetched.
			autoupdaterSettingsDocument.XmlResolver = null;
			autoupdaterSettingsDocument.PreserveWhitespace = true;
			autoupdaterSettingsDocument.Load(path);

			// Takes the first LocalFile element at any depth. The file must hold one with all six
			// attributes, or reading them throws NullReferenceException.
			var node = autoupdaterSettingsDocument.SelectSingleNode("//LocalFile");

			BundleProductName = node.Attributes.GetNamedItem("bundleproductname").Value;
			FullVersion = node.Attributes.GetNamedItem("fullversion").Value;
			ReducedVersion = node.Attributes.GetNamedItem("reducedversion").Value;
			Description = node.Attributes.GetNamedItem("description").Value;
			Manufacturer = node.Attributes.GetNamedItem("manufacturer").Value;
			ReleaseDate = node.Attributes.GetNamedItem("releasedate").Value;
		}
		private String Manufacturer { get; set; }
		public string BundleProductName { get; private set; }
		private string FullVersion { get; set; }
		private string ReducedVersion { get; set; }
		public String Description { get; private set; }
		public string ReleaseDate { get; private set; }

		private string DocumentationFolderName { get; set; }
		
		private string DevicePackagesFolderName { get; set; }
		private string SimulatorFolderName { get; set; }


		public String CommonApplicationDataFolder 
		{
			get
			{
				// Builds CommonApplicationData\Manufacturer\BundleProductName. The three folder
				// properties below all hang off this path.
				return System.IO.Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),  Manufacturer,BundleProductName);
			}
		}
		public string DocumentationFolder 
		{ 
			get
			{
				return System.IO.Path.Combine(CommonApplicationDataFolder, DocumentationFolderName);
			}
		}
		public string DevicePackagesFolder 
		{
			get
			{
				return System.IO.Path.Combine(CommonApplicationDataFolder, DevicePackagesFolderName);
			}
		}
		public string SimulatorFolder
		{
			get
			{
				return System.IO.Path.Combine(CommonApplicationDataFolder, SimulatorFolderName);
			}
		}
		public string SimulatorNameWithoutExtension 
		{ 
			get 
			{ 
				// Derived from the product name alone, for example "Tool" gives "Tool Service".
				return BundleProductName + " Service"; 
			} 
		}
	}

}
