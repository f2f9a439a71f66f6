/*
 * Caches device plugin DLLs on disk in one folder per plugin name and version under "Plugins",
 * then loads them into a device through MEF composition. InstallDevicePlugin writes a stream's
 * bytes to the cached path, CacheContainsPlugin checks that path, and LoadCachePlugin loads from
 * it. The cache path helpers reject any path that resolves outside the plugin folder. Each
 * internal method holds the instance lock, and load failures are logged instead of thrown.
 */
namespace Managers
{
	using System;
	using System.Reflection;
	using System.IO;
	using System.ComponentModel.Composition.Hosting;
	using System.ComponentModel.Composition;
	using System.Security.Policy;
	using DomainObjects.Devices;

	internal class ModulesManager
	{
		private const string PLUGIN_EXTENSION = ".dll";

		private string _pluginParentFolder;

		private ApplicationDiagnostics.Diagnostics _diagnostics;

		#region ctor

		internal ModulesManager(string pluginParentFolder, ApplicationDiagnostics.Diagnostics diagnostics)
		{
			this._diagnostics = diagnostics;
			this._pluginParentFolder = pluginParentFolder;
		}

		#endregion

		#region Internal methods


		/// <summary>
		/// The path check throws ArgumentException for an escaping name or version, and nothing
		/// here catches it.
		/// </summary>
		internal Boolean CacheContainsPlugin(string pluginName, string pluginVersion)
		{
			lock (this)
			{
				FileInfo pluginFileInfo = new FileInfo(this.getCurrentDevicePluginFilePath(pluginName, pluginVersion));
				return pluginFileInfo.Exists;
			}
		}

		/// <summary>
		/// Returns false and leaves an existing file untouched. For name "Cam" and version "1.2",
		/// the bytes go to &lt;parent&gt;/Plugins/Cam_1.2/Cam.dll, and the folder is created first
		/// if it is missing.
		/// </summary>
		internal Boolean InstallDevicePlugin(string pluginName, string pluginVersion, MemoryStream pluginStream)
		{
			lock (this)
			{
				DirectoryInfo pluginParentDirectoryInfo = new DirectoryInfo(this.getCurrentDevicePluginFileParentFolder(pluginName, pluginVersion));
				FileInfo pluginFileInfo = new FileInfo(this.getCurrentDevicePluginFilePath(pluginName, pluginVersion));
				if (!pluginParentDirectoryInfo.Exists)
				{
					pluginParentDirectoryInfo.Create();
				}

				if (pluginFileInfo.Exists)
				{
					return false;
				}

				else
				{
					Byte[] _rawData = pluginStream.ToArray();

					FileStream _fileStreamWriter = pluginFileInfo.OpenWrite();
					_fileStreamWriter.Write(_rawData, 0, _rawData.Length);
					_fileStreamWriter.Close();
					return true;
				}
			}
		}

		/// <summary>
		/// The catch covers both a rejected path and a failed composition. The version is compared
		/// only after a successful load, and a mismatch is only logged, so the loaded module stays
		/// on the device.
		/// </summary>
		internal void LoadCachePlugin(string pluginName, string pluginVersion, Common.Interfaces.Device.IIVSDevice device)
		{

			lock (this)
			{
				try
				{
					setModuleFromAssembly(getCurrentDevicePluginFilePath(pluginName, pluginVersion), device as DomainObjects.Devices.IVSDevice);
				}
				catch (System.Exception)
				{
					_diagnostics.Logger.log(ApplicationDiagnostics.logLevels.Error, "Plugin not loaded.");
					return;
				}
				Assembly _pluginAssembly = (device as DomainObjects.Devices.IVSDevice).DeviceModule.PluginAssembly;
				string _pluginVersion = _pluginAssembly.GetName().Version.ToString();
				if (_pluginVersion != pluginVersion)
				{
					_diagnostics.Logger.log(ApplicationDiagnostics.logLevels.Information, "Plugin version mismacth.");
				}

			}
		}

		/// <summary>
		/// Unlike LoadCachePlugin, this takes the given path as is: there is no folder check and no
		/// version comparison.
		/// </summary>
		internal void LoadPlugin(string path, Common.Interfaces.Device.IIVSDevice device)
		{

			lock (this)
			{
				try
				{
					setModuleFromAssembly(path, device as DomainObjects.Devices.IVSDevice);
				}
				catch (System.Exception)
				{
					_diagnostics.Logger.log(ApplicationDiagnostics.logLevels.Error, "Plugin not loaded.");
				}
			}
		}

		#endregion

		#region private methods

		/// <summary>
		/// Loads the assembly from its full path. It builds one catalog from the assembly that
		/// defines Module and another from the plugin assembly, then satisfies the module's
		/// imports. GetExportedValue throws unless exactly one IPluginInterface export exists, and
		/// callers treat that as a load failure.
		/// </summary>
		private void setModuleFromAssembly(String pluginAssemblyPath, DomainObjects.Devices.IVSDevice device)
		{

			Evidence evidence;
			evidence = AppDomain.CurrentDomain.Evidence;


			String path = Path.GetFullPath(pluginAssemblyPath);
			String name = Path.GetFileName(pluginAssemblyPath).Replace(PLUGIN_EXTENSION, "");
			String dir = Path.GetDirectoryName(pluginAssemblyPath);

			//// Make a the domain.
			AppDomainSetup domainSetup = new AppDomainSetup();
			domainSetup.ApplicationBase = dir;
			Evidence adevidence = AppDomain.CurrentDomain.Evidence;
			AppDomain domain = AppDomain.CreateDomain("MyDomain", adevidence, domainSetup);
			Assembly testassembly = Assembly.LoadFrom(path);
			Module module = new Module { PluginApplicationDomain = domain };

			var aggregateCatalog = new AggregateCatalog();
			AssemblyCatalog catlog1 = new AssemblyCatalog(typeof (Module).Assembly);
			AssemblyCatalog catlog2 = new AssemblyCatalog(testassembly);
			aggregateCatalog.Catalogs.Add(catlog1);
			aggregateCatalog.Catalogs.Add(catlog2);

			CompositionContainer compositionContainer = new CompositionContainer(aggregateCatalog);

			compositionContainer.ComposeParts(module);
			compositionContainer.GetExportedValue<PluginInterface.IPluginInterface>();
			
			// These assignments come after composition, so the device gets the module only when
			// composition and the export lookup both succeed.
			module.PluginAssembly = testassembly;
			device.DeviceModule = module;
		}


		private string getCurrentDevicePluginFilePath(string pluginName, string pluginVersion)
		{
			string parentFolder = getCurrentDevicePluginFileParentFolder(pluginName, pluginVersion);
			string filePath = Path.Combine(parentFolder, pluginName + PLUGIN_EXTENSION);
			ensureInsideFolder(filePath, parentFolder);
			return filePath;
		}

		private string getCurrentDevicePluginFileParentFolder(string pluginName, string pluginVersion)
		{
			string pluginsFolder = Path.Combine(_pluginParentFolder, "Plugins");
			// Name and version are trimmed. A value such as "..\x" makes the folder resolve
			// outside Plugins, and the following check rejects it.
			string folder = Path.Combine(pluginsFolder, pluginName.Trim() + "_" + pluginVersion.Trim());
			ensureInsideFolder(folder, pluginsFolder);
			return folder;
		}

		private static void ensureInsideFolder(string path, string baseFolder)
		{
			// The trailing separator keeps a sibling folder from passing. For example,
			// "C:\p\Plugins2\x" does not start with "C:\p\Plugins\". The comparison ignores case.
			string fullBase = Path.GetFullPath(baseFolder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
			string fullPath = Path.GetFullPath(path);
			if (!fullPath.StartsWith(fullBase, StringComparison.OrdinalIgnoreCase))
			{
				throw new ArgumentException("Plugin path is outside the plugin folder.");
			}
		}

		/// <summary>
		/// Returns the first assembly in the current domain whose simple name matches exactly, or
		/// null if none does.
		/// </summary>
		private Assembly findInAppDomainByName(String name)
		{
			AppDomain currentDomain = AppDomain.CurrentDomain;
			Assembly[] assemblies = currentDomain.GetAssemblies();
			foreach (Assembly a in assemblies)
			{
				if (a.GetName().Name == name)
				{
					return a;
				}
			}
			return null;
		}

		#endregion
	}
}
