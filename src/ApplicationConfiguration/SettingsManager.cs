/*
 * Keeps the application's user settings in step with the installed version and gives typed read
 * and write access to them. On construction it checks the stored Upgraded flag. If the flag is
 * false, it first tries the settings provider's Upgrade; if that leaves the flag false, it copies
 * the most recently accessed user.config from another install folder of the same executable. It
 * then resets the firmware update path and saves. GetValue and SetValue address each setting
 * through the text of a KnownProperties member, and every write is saved at once.
 */
using ApplicationDiagnostics;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;

namespace ApplicationConfiguration
{
	public class SettingsManager
	{
		private ApplicationSettingsBase _currentSettings;
		private Diagnostics _currentDiagnostics;

		/// <summary>
		/// Both diagnostics and settings must be non-null; either null makes the constructor throw
		/// NotImplementedException before any settings are touched.
		/// </summary>
		public SettingsManager(ApplicationSettingsBase currentSettings,
			string UpdatePackagesDefaultFolder,
			string applicationExeName,
			Diagnostics diagnostics)
		{
			_currentDiagnostics = diagnostics;
			if (_currentDiagnostics == null)
				throw new NotImplementedException();

			//retrieve setting of the user or the default ones
			_currentSettings = currentSettings;
			if (_currentSettings == null)
				throw new NotImplementedException();

			// This block runs only while the stored Upgraded flag is false. It is set to true and
			// saved here, so later starts skip all migration.
			if (!((bool)_currentSettings[KnownProperties.Upgraded.ToString()]))
			{
				try
				{   //I don't want to loose migration data on this version
					_currentSettings.Upgrade();
					_currentDiagnostics.Logger.log(logLevels.Verbose, "Upgraded application settings.");
				}
				catch (Exception exc)
				{
					_currentDiagnostics.Logger.log(logLevels.Error, "Cannot update settigs: " + exc.ToString());
				}

				if (!((bool)_currentSettings[KnownProperties.Upgraded.ToString()]))
				{
					//if migration settings not works try to retrieve previously setted values
					//this occur, for example, when user install the application into a new folder
					//using a new user config will save the user settings here:
					//C:\Users\user.name\AppData\Local\company\app.name_strongname\version\user.config
					//and in case we will never obtain any setting with the base
					//WindowManager.Instance.CurrentSettingsManager.Settings here above.
					//We will copy previous user.config into new application information
					var settings = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal);
					System.IO.FileInfo newUserConfigFileInfo = new System.IO.FileInfo(settings.FilePath);
					if (!newUserConfigFileInfo.Directory.Exists)
						newUserConfigFileInfo.Directory.Create();

					// The search starts from the current version folder, two levels below the
					// folder that holds every install of the application. It returns null when no
					// other user.config is found, and then nothing is copied.
					FileInfo previousMajorMinorVersionMoreRecentUserConfiguration = findPreviousMajorMinorVersionMoreRecentUserConfiguration(newUserConfigFileInfo.Directory, applicationExeName);
					if (previousMajorMinorVersionMoreRecentUserConfiguration != null && previousMajorMinorVersionMoreRecentUserConfiguration.Exists)
					{
						// File.Copy without an overwrite flag needs the new path to hold no
						// user.config yet. Reload makes the in-memory settings read the copied
						// values.
						System.IO.File.Copy(previousMajorMinorVersionMoreRecentUserConfiguration.FullName, newUserConfigFileInfo.FullName);
						_currentSettings.Reload();
					}
					// The flag is set even when no previous file was found, so a clean install is
					// not searched again at the next start.
					_currentSettings[KnownProperties.Upgraded.ToString()] = true;
				}

				#region ensure default values of these settings
				// The firmware update path is reset to the supplied default after every migration,
				// overriding any value that was brought over.
				_currentSettings[KnownProperties.UpdateFirmwarePath.ToString()] = UpdatePackagesDefaultFolder;
				#endregion
				saveSettings();
			}
		}

		private FileInfo findPreviousMajorMinorVersionMoreRecentUserConfiguration(DirectoryInfo currentVersionDirectory, string exeNameWithExtension)
		{
			_currentDiagnostics.Logger.log(logLevels.Verbose, "Start searching from: " + currentVersionDirectory.FullName);
			if (!currentVersionDirectory.Exists)
			{
				_currentDiagnostics.Logger.log(logLevels.Verbose, currentVersionDirectory.FullName + " does not exist.");
				return null;
			}
			DirectoryInfo baseApplicationDirectory = currentVersionDirectory.Parent;
			DirectoryInfo rootApplicationDirectory = baseApplicationDirectory.Parent;

			DateTime mostRecent = DateTime.MinValue;
			FileInfo mostRecentUserConfigFileInfo = null;

			IEnumerable<DirectoryInfo> otherAppVersionDirs = rootApplicationDirectory.EnumerateDirectories(exeNameWithExtension + "*", SearchOption.TopDirectoryOnly);
			foreach (var child in otherAppVersionDirs)
			{
				// Only the current install folder is compared, so other version folders under it
				// are never searched.
				if (child.FullName == baseApplicationDirectory.FullName)//this is the current directory of the running application
					continue;

				var foundUsrCfgAmongChilds = child.EnumerateFiles("user.config", SearchOption.AllDirectories);
				foreach (var foundUsrCfgFileInfo in foundUsrCfgAmongChilds)
				{
					// Strict greater-than keeps the first file found when two share the same
					// access time.
					if (foundUsrCfgFileInfo.LastAccessTime > mostRecent)
					{
						mostRecent = foundUsrCfgFileInfo.LastAccessTime;
						mostRecentUserConfigFileInfo = foundUsrCfgFileInfo;
					}
				}
			}
			return mostRecentUserConfigFileInfo;
		}

		/// <summary>
		/// Each member's ToString text is used as the setting name, so it must match a property
		/// name on the settings class exactly. Renaming a member changes which setting is read or
		/// written.
		/// </summary>
		public enum KnownProperties
		{
			Upgraded,

			CurrentCulture,
			CurrentLogLevel,
			BufferSize,
			IsSaveBufferImage,

			StorageFolder,

			SimulatorImagesFolder,

			DisplayTimestamp,
			CharsFormat,
			TimestampFormat,

			SimulatorWindowVisibility,

			UseDefaultSimulatorImageFolder,

			IsImageBufferVisible,
			IsConsoleVisible,
			IsLedVisible,
			IsResultVisible,

			IsLoaclDbVisible,
			SaveJobToPcPath,
			UpdateFirmwarePath,
			DeviceBackupPath,
			DeviceRestorePath,
			LoadJobFromPcPath,
			SaveImagesDbPath,

			ImageDbSize,
			InfiniteTimeout,

			EnabledImgAndResTransfer,
			DisplayRoi,
			DisplayPhaseOnImg,
			DisplayPhaseOnImgInConfiguration,

			EnabledImgAndResStorage,
			MonitorImgStoragePath,
			ImgScalingFactor,
			IsConfigurationVisible,

			MontorViewType,
			PrintSpecialCharacter,
			LastStartupUser,
			ChartViewType,
			IsTerminalMonitorVisible,

			MonitorBufferSize,
			IsPackTrackInfoVisible,
			IsFocusVisible,
			EnabledStatisticsDiagnostics,
			IsGenericView,

			RunSimulatorOnStartup,
			VisionControlImageLoadPath,
			VisionControlImageSavePath,
			FilmstripImageLoadPath,
			FilmstripImageSavePath,
			RamImagesSavePath,
			IsDiscoveryPollingEnabled,
			EnterConfigurationIsPlay,
			EnterMonitorIsPlay,
			LoadImagesDbPath,
			SaveFailureToLocalDbPath,
			IsLiquidLensRecalibratinInfoVisible,
			ConsoleLogFolder,
			UseDefaultConsoleLogFolder,
			MaxNumberOfLogFiles,
			MaxLogFileSize,
			RunSimulatorId,
			ImageNameVisiblity,
			UpdateFirmwareCustomPath,
			AutomaticallyStartConsoleLogging,
			ResetConsoleLoggingWhenStarted,
			StatisticsDiagnosticsPollTimeout,
			MaxImagesInRamSize,

			DisplayScaleFactorOnImg,
			DisplayScaleFactorOnImgInConfiguration,

			IsSerialDiscoveryEnabled,
			SerialParity,
			SerialDataBits,
			SerialStopBits,
			Serial_921600,
			Serial_460800,
			Serial_230400,
			Serial_115200,
			Serial_57600,
			Serial_38400,
			Serial_19200,
			Serial_9600,
			Serial_4800,
			Serial_2400,
			Serial_1200,

			/// <summary>
			/// Address the device discovery is sent to (text of an IP address).
			/// </summary>
			DiscoveryAddress,
		}

		/// <summary>
		/// Returns null only when no settings object is held. An unknown name is left to the
		/// settings indexer to handle.
		/// </summary>
		public object GetValue(KnownProperties name)
		{
			if (_currentSettings != null)
			{
				return _currentSettings[name.ToString()];
			}
			return null;
		}

		public void SetValue(KnownProperties name, object value)
		{
			// Upgraded is reserved for the migration logic in the constructor, so callers get an
			// exception instead of changing it.
			if (name == KnownProperties.Upgraded)
				throw new NotImplementedException();

			#region  Update settings
			_currentSettings[name.ToString()] = value;
			#endregion
			// Every single write is saved at once, so setting several values saves once per value.
			saveSettings();
		}

		private void saveSettings()
		{
			_currentSettings.Save();
		}
	}
}
