/*
 * Serializes backup, restore and default-reset operations on the currently selected device. Each
 * public method takes a lock on the instance and calls the device's communication interface. The
 * device is not passed in: it arrives through SynchronizationManager.UserDeviceChanged and is
 * stored through the UserDevice property, which also caches the optional factory-defaults API.
 * Backups are wrapped in a zip that holds the device data under "Backup" and a TSS info text
 * beside it. Restores unzip a package and send only the "Backup" entry to the device.
 */
using ApplicationDiagnostics;
using BaseInterfaces.Enums;
using Common.Enums;
using DomainObjects.Devices;
using Managers.DeviceCommunicationInterface.Base;
using Managers.Enums;
using Managers.Exceptions;
using System;
using System.Collections.Generic;
using System.IO;
using Utilities;

namespace Managers.BackupRestore
{
	public class BackupRestoreManager
	{
		/// <summary>
		/// Key used both when zipping and when looking up the unzipped entries. A package with no
		/// entry of exactly this name is rejected by Restore and ClusterDeviceReplacement.
		/// </summary>
		private const string BACKUP_FILE_NAME = "Backup";

		private Diagnostics _diagnostics;
		private UserManager _userManager;
		/// <summary>
		/// Written only through the UserDevice property so that RestoreFactoryDefaultsAPI stays
		/// matched to it. It stays null until the first UserDeviceChanged event, and every
		/// operation below assumes it is set.
		/// </summary>
		private IVSDevice _userDevice;
		private SynchronizationManager _synchronizationManager;

		#region Constructor

		internal BackupRestoreManager(SynchronizationManager synchronizationManager, UserManager userManager, Diagnostics diagnostics)
		{
			this._userManager = userManager;
			this._diagnostics = diagnostics;

			// From here on the device follows the synchronization manager's selection rather than
			// any value passed to this class.
			synchronizationManager.UserDeviceChanged += new Action<Common.Interfaces.Device.IIVSDevice>(OnUserDeviceChanged);
			this._synchronizationManager = synchronizationManager;
		}

		#endregion

		#region Backup & Restore

		/// <summary>
		/// Runs under the same lock as every other operation, so a backup never overlaps a restore
		/// or reset started through this instance.
		/// </summary>
		public MemoryStream Backup(bool includeFirmware)
		{
			lock (this)
			{
				// The permission check comes before any device I/O. Refusal throws, while an
				// archive failure returns null, so callers must handle both.
				if (!this._userManager.CanExecuteUserTask(this._userManager.CurrentUser, UserClassTypesEnum.InstallerBasic))
				{
					throw new UserNotAllowedException();
				}

				// Backup the file on the device
				System.IO.MemoryStream backupStream = this.UserDevice.CommunicationInterface.Backup(includeFirmware);

				// Create TSS info file
				System.IO.MemoryStream tssInfoStream = TSSInfo.GetTSSInfo(UserDevice);

				// Create backup and TSS info as zip file
				Dictionary<string, System.IO.MemoryStream> streamsDictionary = new Dictionary<string, System.IO.MemoryStream>();
				// Dictionary.Add throws on a duplicate key; the two entry names here are distinct,
				// so both are always added.
				streamsDictionary.Add(BackupRestoreManager.BACKUP_FILE_NAME, backupStream);
				streamsDictionary.Add("Info.txt", tssInfoStream);
				System.IO.MemoryStream resultStream = CompressionUtilities.CompressStreamsToZipStream(streamsDictionary);
				// The caller gets null and only a log entry when zipping fails; the device backup
				// itself has already run by then.
				if (resultStream == null)
				{
					this._diagnostics.Logger.log(logLevels.Error, "Cannot create archive.");
					return null;
				}

				return resultStream;
			}
		}

		public RestoreResultEnum Restore(MemoryStream backupPackage, bool canChangeFirwareIfPresent)
		{
			lock (this)
			{
				if (!this._userManager.CanExecuteUserTask(this._userManager.CurrentUser, UserClassTypesEnum.InstallerBasic))
				{
					throw new UserNotAllowedException();
				}

				RestoreResultEnum result = RestoreResultEnum.Ok;

				// unzip the file
				Dictionary<string, MemoryStream> streamsDictionary = null;
				// Entries come back keyed by name. "Info.txt" and any other entry are ignored;
				// only the "Backup" entry reaches the device.
				streamsDictionary = CompressionUtilities.Unzip(backupPackage);
				if (!streamsDictionary.ContainsKey(BackupRestoreManager.BACKUP_FILE_NAME))
				{
					// A missing or null entry returns CorruptedFile before anything is sent to the
					// device.
					return RestoreResultEnum.CorruptedFile;
				}

				if (streamsDictionary[BackupRestoreManager.BACKUP_FILE_NAME] == null)
				{
					return RestoreResultEnum.CorruptedFile;
				}

				result = this.UserDevice.CommunicationInterface.Restore(streamsDictionary[BackupRestoreManager.BACKUP_FILE_NAME]);
				// The job list is refreshed only after a successful restore. Any other result is
				// returned unchanged and the cached jobs are left as they were.
				if (result == RestoreResultEnum.Ok)
				{
					this.UserDevice.CommunicationInterface.RefreshJobList();
				}

				return result;
			}
		}

		/// <summary>
		/// Same archive layout as Backup, but a null stream from the device is logged and turned
		/// into a null result before zipping is attempted.
		/// </summary>
		public MemoryStream BackupCurrentClusterJobs()
		{
			lock (this)
			{
				if (!this._userManager.CanExecuteUserTask(this._userManager.CurrentUser, UserClassTypesEnum.InstallerBasic))
				{
					throw new UserNotAllowedException();
				}

				// Backup the file on the device
				System.IO.MemoryStream backupStream = this.UserDevice.CommunicationInterface.BackupCurrentClusterJobs();

				// Check that the backup Stream is valid
				if (backupStream == null)
				{
					this._diagnostics.Logger.log(logLevels.Error, "Device stream is null.");
					return null;
				}

				// Create TSS info file
				System.IO.MemoryStream tssInfoStream = TSSInfo.GetTSSInfo(UserDevice);

				// Create backup and TSS info as zip file
				Dictionary<string, System.IO.MemoryStream> streamsDictionary = new Dictionary<string, System.IO.MemoryStream>();
				streamsDictionary.Add(BackupRestoreManager.BACKUP_FILE_NAME, backupStream);
				streamsDictionary.Add("Info.txt", tssInfoStream);
				System.IO.MemoryStream resultStream = CompressionUtilities.CompressStreamsToZipStream(streamsDictionary);
				if (resultStream == null)
				{
					this._diagnostics.Logger.log(logLevels.Error, "Cannot create archive.");
					return null;
				}

				return resultStream;
			}
		}

		/// <summary>
		/// Uses the same package layout as Restore, but reports a bad package by throwing
		/// GenericFailureException instead of returning a code. The job list is refreshed whenever
		/// the device call returns normally.
		/// </summary>
		public void ClusterDeviceReplacement(MemoryStream clusterBackupPackage)
		{
			lock (this)
			{
				if (!this._userManager.CanExecuteUserTask(this._userManager.CurrentUser, UserClassTypesEnum.InstallerBasic))
				{
					throw new UserNotAllowedException();
				}

				// unzip the file
				Dictionary<string, MemoryStream> streamsDictionary = null;
				streamsDictionary = CompressionUtilities.Unzip(clusterBackupPackage);
				if (!streamsDictionary.ContainsKey(BackupRestoreManager.BACKUP_FILE_NAME))
				{
					throw new GenericFailureException("Backup file does not exists.");
				}

				if (streamsDictionary[BackupRestoreManager.BACKUP_FILE_NAME] == null)
				{
					throw new GenericFailureException("Backup file is null.");
				}

				this.UserDevice.CommunicationInterface.ClusterDeviceReplacement(streamsDictionary[BackupRestoreManager.BACKUP_FILE_NAME]);
				this.UserDevice.CommunicationInterface.RefreshJobList();
			}
		}

		public enumExternalStorageDeviceOperationResult BackupToExternalStorageDevice()
		{
			// The result is captured inside the lock and returned after the lock is released.
			enumExternalStorageDeviceOperationResult result;
			lock (this)
			{
				if (!this._userManager.CanExecuteUserTask(this._userManager.CurrentUser, UserClassTypesEnum.InstallerBasic))
				{
					throw new UserNotAllowedException();
				}

				result = this.UserDevice.CommunicationInterface.BackupToExternalStorageDevice();
			}

			return result;
		}

		public enumExternalStorageDeviceOperationResult RestoreFromExternalStorageDevice()
		{
			lock (this)
			{
				if (!this._userManager.CanExecuteUserTask(this._userManager.CurrentUser, UserClassTypesEnum.InstallerBasic))
				{
					throw new UserNotAllowedException();
				}

				enumExternalStorageDeviceOperationResult result;
				result = this.UserDevice.CommunicationInterface.RestoreFromExternalStorageDevice();
				// Both branches return the same result; the branch only decides whether the job
				// list is refreshed, which happens on Ok alone.
				if (result == enumExternalStorageDeviceOperationResult.Ok)
				{
					this.UserDevice.CommunicationInterface.RefreshJobList();
				}
				else
				{
					return result;
				}

				return result;
			}
		}

		public void RestoreDefaults(RestoreDefaultsOptionsEnum option)
		{
			lock (this)
			{
				// StartupJobOnly maps to RestoreDefaults(true) and Environment maps to
				// RestoreDefaults(false). FactoryDefaults takes its own path below, and any other
				// value throws.
				if (option == RestoreDefaultsOptionsEnum.StartupJobOnly)
				{
					this.UserDevice.CommunicationInterface.RestoreDefaults(true);
				}
				else if (option == RestoreDefaultsOptionsEnum.Environment)
				{
					this.UserDevice.CommunicationInterface.RestoreDefaults(false);
				}
				else if (option == RestoreDefaultsOptionsEnum.FactoryDefaults)
				{
					// Falls back when the communication interface does not implement
					// IRestoreFactoryDefaultsAPI or reports the API as absent. The fallback
					// removes each job that is neither default nor temporary, then runs the
					// environment reset.
					if (this.RestoreFactoryDefaultsAPI == null || !this.RestoreFactoryDefaultsAPI.HasRestoreFactoryDefaultsAPI)
					{
						// old way, if the available API does not exist:
						foreach (var job in this.UserDevice.JobsList)
						{
							if (!job.IsDefault && !job.IsTemporary)
							{
								this.UserDevice.CommunicationInterface.RemoveJob(job.Name);
							}
						}

						this.UserDevice.CommunicationInterface.RestoreDefaults(false);
					}
					else
					{
						// new way, where a device specific call is implemented to restore factory defaults
						this.RestoreFactoryDefaultsAPI.RestoreFactoryDefaults();
					}

					// Runs after either factory path so the cached job list and online environment
					// reflect the device's reset state.
					this.UserDevice.CommunicationInterface.RefreshJobList();

					SynchronizationManager.GetOnlineDeviceEnvironment(this.UserDevice, this._diagnostics.Logger);
				}
				else
				{
					throw new NotImplementedException();
				}
			}
		}

		#endregion

		#region Private Methods

		private void OnUserDeviceChanged(Common.Interfaces.Device.IIVSDevice obj)
		{
			lock (this)
			{
				// The "as" cast gives null for a device that is not a DomainObjects IVSDevice. The
				// setter then clears both the device and the factory-defaults API.
				this.UserDevice = obj as DomainObjects.Devices.IVSDevice;
			}
		}

		#endregion

		#region Properies

		private IVSDevice UserDevice
		{
			get
			{
				return this._userDevice;
			}
			set
			{
				// Cleared first so an API cached from the previous device never survives a change.
				// It is set again only when the new device's interface implements the API.
				this.RestoreFactoryDefaultsAPI = null;

				if (value != null)
				{
					this.RestoreFactoryDefaultsAPI = value.CommunicationInterface as IRestoreFactoryDefaultsAPI;
				}

				this._userDevice = value;

			}
		}

		private IRestoreFactoryDefaultsAPI RestoreFactoryDefaultsAPI { get; set; }

		#endregion
	}
}
