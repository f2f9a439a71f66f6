/*
 * Runs the firmware package install started from the device menu. It picks a .package file through
 * an open-file dialog and remembers its folder. It then opens the file as a zip, reads
 * genesis.manifest, checks the manifest text against the device's family and model, and shows the
 * listed contents for confirmation. A manifest without a multiPackage element sends the whole file
 * as one stream; otherwise each named zip entry is extracted into its own stream. The streams go
 * to the synchronization manager in one call, and on success a reset command starts in the
 * background. Popup-manager subscription is taken at construction and released on disposal.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using ApplicationConfiguration;
using Common.Interfaces.Device;
using Common.PopupManager;
using ICSharpCode.SharpZipLib.Zip;
using Managers;
using Managers.Commands;
using Managers.DeviceCommunicationInterface.Base;
using Managers.Exceptions;
using Microsoft.Win32;
using UIController.Base;
using UIController.Helpers;
using UIController.UIControllerManagers.PopupManager;
using UIController.WindowsInterfaces;
using KnownProperties = ApplicationConfiguration.SettingsManager.KnownProperties;

namespace UIController.Commands.Menu.Device
{
    /// <summary>
    /// Installs firmware packages: it checks the manifest against the device family and model, asks
    /// the user to confirm, uploads, then resets the device.
    /// </summary>
    public class UploadPackageCommand : Managers.Commands.UploadPackageCommand, IPopupManagerClient, IDisposable
    {
        /// <summary>
        /// Maps popup IDs to translation IDs; the package information key ends with a colon while
        /// its translation ID does not.
        /// </summary>
        public IDictionary<string, string> GetPopupInformationIDsTranslationIDsDictionary()
        {
            // A new dictionary is built on every call, so a caller that changes the returned copy
            // does not affect later calls.
            return new Dictionary<string, string>()
            {
                { "PopupMessage.UpdateFirmwareNotAvailable", "PopupMessage.UpdateFirmwareNotAvailable" },
                { "PopupMessage.ProblemInUpdate", "PopupMessage.ProblemInUpdate" },
                { "PopupMessage.UpdateFirmwareSuccessfully", "PopupMessage.UpdateFirmwareSuccessfully" },
                { "PopupMessage.PackageInformation:", "PopupMessage.PackageInformation" },
                { "PopupMessage.ConfirmPackageUpdate", "PopupMessage.ConfirmPackageUpdate" },
            };
        }

        public event System.EventHandler<PopupManagerClientPopupEventArgs> PopupEvent;
        
        public UploadPackageCommand(IIVSDevice currentDevice)
            : base(currentDevice)
        {
            // A failed subscription is only logged; construction still succeeds.
            if (!PopupManager.Current.Subscribe(this))
            {
                WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(ApplicationDiagnostics.logLevels.Error, "Cannot subscribe popup manager client.");
            }
        }

        /// <summary>
        /// Disposal hook of the base command, paired with the subscription taken in the
        /// constructor; a refused unsubscribe is logged as an error and disposal goes on.
        /// </summary>
        protected override void concreteClassCustomDispose()
        {
            if (!PopupManager.Current.Unsubscribe(this))
            {
                WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(ApplicationDiagnostics.logLevels.Error, "Cannot unsubscribe popup manager client.");
            }
        }

        /// <summary>
        /// Each user cancellation, "No" answer or non-compliant manifest returns before any stream
        /// reaches the device, so nothing is uploaded unless every check and confirmation passes.
        /// </summary>
        protected override void customExecute(object parameter)
        {
            // The folder and saved custom path are read before the base execute runs.
            var devicePackagesFolder = new VersionManager().DevicePackagesFolder;
            var cpath = GetCustomPath();

            // The base execution runs first; the dialog and all later steps follow only after it
            // returns.
            base.customExecute(parameter);

            // Makes sure the standard path setting holds a value before the dialog that is keyed
            // to it can be shown.
            SetDefaultPath(ApplicationConfiguration.SettingsManager.KnownProperties.UpdateFirmwarePath);

            System.Collections.Generic.IList<string> fileNames = null;
            // The packages folder is always the first custom place; the remembered folder is added
            // as a second place only in the branch below.
            var paths = new System.Collections.Generic.List<Microsoft.Win32.FileDialogCustomPlace>();
            paths.Add(new Microsoft.Win32.FileDialogCustomPlace(devicePackagesFolder));

            // The saved custom folder is offered only if it still exists; otherwise the dialog
            // falls back to the default firmware path.
            if (!String.IsNullOrEmpty(cpath) && Directory.Exists(cpath))
            {
                paths.Add(new Microsoft.Win32.FileDialogCustomPlace(cpath));
                // The two dialog calls differ only in the settings key passed; a false return (the
                // dialog was cancelled) ends the command with nothing changed.
                if (!WindowManager.Instance.ShowOpenFileDialogBox("Package (*.package)|*.package", out fileNames, false, KnownProperties.UpdateFirmwareCustomPath, paths, false))
                    return;
            }
            else
            if (!WindowManager.Instance.ShowOpenFileDialogBox("Package (*.package)|*.package", out fileNames, false, KnownProperties.UpdateFirmwarePath, paths, false))
                return;

            // Only the first selected name is used. The comparison below is an exact string match,
            // so "C:\Pkgs\" against "C:\Pkgs" counts as different and would be stored as a custom
            // path.
            var newCustomPath = System.IO.Path.GetDirectoryName(fileNames.First());
            // Choosing a file from the standard packages folder leaves the remembered custom path
            // unchanged.
            if (!(newCustomPath).Equals(devicePackagesFolder))
                SetCustomPath(newCustomPath);

            // Built as "Family:Model" to match the text in the manifest; a manifest with only
            // "Family:" matches the family but not this model.
            var currentModelFamilyNameWithSeparator = UserDeviceForFirmwareUpdate.FamilyName + ":" + UserDeviceForFirmwareUpdate.ModelName;

            // The package is read as a zip archive, and its manifest must be the entry named
            // genesis.manifest.
            var packageFile = new ZipFile(fileNames.First());
            var manifestEntry = packageFile.GetEntry("genesis.manifest");

            var manifestDocument = new XmlDocument();
            // Whitespace text nodes are kept, so InnerText contains the layout whitespace; that is
            // why type and version text are trimmed further down.
            manifestDocument.PreserveWhitespace = true;
            manifestDocument.Load(packageFile.GetInputStream(manifestEntry));

            // Collects the streams in the order they will be handed to the upload call.
            var listOfWxpacks = new List<MemoryStream>();

            // GetElementsByTagName searches the whole document at any depth, so a multiPackage
            // element anywhere selects the multipackage branch.
            var multiPackageNode = manifestDocument.GetElementsByTagName("multiPackage");

            // Without a multiPackage element, the selected file itself is the single package to
            // upload.
            if (multiPackageNode.Count == 0) //I.E. a standard XP package
            {
                // An exact model match proceeds silently; a family-only match asks the user;
                // anything else is rejected.
                if (!manifestDocument.InnerText.Contains(currentModelFamilyNameWithSeparator))
                {
                    // Contains runs over the concatenated text of the whole manifest, not over one
                    // element. For family "A" and model "B": text holding "A:B" passes at once;
                    // text holding only "A:C" contains "A:" and reaches the question below; text
                    // with neither is rejected.
                    if (!manifestDocument.InnerText.Contains(UserDeviceForFirmwareUpdate.FamilyName + ":"))
                    {
                        // A manifest for another family ends the command after this notice.
                        WindowManager.Instance.ShowMessageBox(
                            WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.PackageIsNotCompliantWithDevice"),
                            WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.Attention"));
                        return;
                    }

                    // Family-only match: a No answer ends the command; Yes continues to the
                    // content confirmation.
                    if (WindowManager.Instance.ShowMessageBox(
                            WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.PackageIsCompliantWithModelOfFamily"),
                            WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.Attention"),
                            System.Windows.MessageBoxButton.YesNo) ==
                        System.Windows.MessageBoxResult.No)
                    {
                        return;
                    }
                }

                // The file is read again in full so the whole .package is uploaded as one stream.
                byte[] packageByteArray = System.IO.File.ReadAllBytes(fileNames.First());
                // The stream wraps the bytes that were just read, with its position at the start.
                MemoryStream packageMemoryStream = new MemoryStream(packageByteArray);

                var content = string.Empty;
                // The first packageDescription anywhere in the manifest is used, while
                // SelectNodes("content") only takes its direct children.
                var packageDescriptionNode = manifestDocument.SelectSingleNode("//packageDescription");
                if (packageDescriptionNode != null)
                {
                    var contentNodes = packageDescriptionNode.SelectNodes("content");
                    foreach (var node in contentNodes)
                    {
                        // A content entry lacking either a type or a version child is skipped
                        // rather than shown half-filled.
                        var typeNode = ((XmlElement)node).SelectSingleNode("type");
                        var packageVersionNode = ((XmlElement)node).SelectSingleNode("version");
                        if (typeNode != null && packageVersionNode != null)
                        {
                            // Appends one "type: version" line per content entry, trimming
                            // surrounding whitespace. For example, type "Firmware" and version "
                            // 2.1 " give "Firmware: 2.1\r\n".
                            content = String.Format("{0}{1}: {2}\r\n", content, typeNode.InnerText.TrimStart(new[] { '\n', '\r', '\t', ' ' }).TrimEnd(new[] { '\n', '\r', '\t', ' ' }), packageVersionNode.InnerText.TrimStart(new[] { '\n', '\r', '\t', ' ' }).TrimEnd(new[] { '\n', '\r', '\t', ' ' }));
                        }
                    }
                }

                // When no content entry has both type and version, a generic translated
                // description is shown instead.
                if (content == string.Empty)
                    content = WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.UnknownPackageDescription");
                    
                // The description text becomes the body of the Yes/No confirmation.
                var result = WindowManager.Instance.ShowMessageBox(
                    content,
                    WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.UpdatePackageConfirmationWindowTitle"),
                                System.Windows.MessageBoxButton.YesNo);
                if (result == System.Windows.MessageBoxResult.No)
                    return;

                // The single stream is queued only after the user confirms.
                listOfWxpacks.Add(packageMemoryStream);
            }
            else //I.E. an XP multipackage
            {
                // Multipackages use the same model and family compatibility rules as single
                // packages.
                if (!manifestDocument.InnerText.Contains(currentModelFamilyNameWithSeparator))
                {
                    if (!manifestDocument.InnerText.Contains(UserDeviceForFirmwareUpdate.FamilyName + ":"))
                    {
                        WindowManager.Instance.ShowMessageBox(
                            WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.PackageIsNotCompliantWithDevice"),
                            WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.Attention"));
                        return;
                    }

                    if (
                        WindowManager.Instance.ShowMessageBox(
                            WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.PackageIsCompliantWithModelOfFamily"),
                            WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.Attention"),
                            System.Windows.MessageBoxButton.YesNo) ==
                        System.Windows.MessageBoxResult.No)
                    {
                        return;
                    }
                }

                // The same description and confirmation as in the single-package branch are shown,
                // before any zip entry is extracted, so a No answer extracts nothing.
                var content = string.Empty;
                var packageDescriptionNode = manifestDocument.SelectSingleNode("//packageDescription");
                if (packageDescriptionNode != null)
                {
                    var contentNodes = packageDescriptionNode.SelectNodes("content");
                    foreach (var node in contentNodes)
                    {
                        var typeNode = ((XmlElement)node).SelectSingleNode("type");
                        var packageVersionNode = ((XmlElement)node).SelectSingleNode("version");
                        if (typeNode != null && packageVersionNode != null)
                        {
                            content = String.Format("{0}{1}: {2}\r\n", content, typeNode.InnerText.TrimStart(new[] { '\n', '\r', '\t', ' ' }).TrimEnd(new[] { '\n', '\r', '\t', ' ' }), packageVersionNode.InnerText.TrimStart(new[] { '\n', '\r', '\t', ' ' }).TrimEnd(new[] { '\n', '\r', '\t', ' ' }));
                        }
                    }
                }

                if (content == string.Empty)
                    content = WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.UnknownPackageDescription");

                var result = WindowManager.Instance.ShowMessageBox(
                    content,
                    WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.UpdatePackageConfirmationWindowTitle"),
                                System.Windows.MessageBoxButton.YesNo);
                if (result == System.Windows.MessageBoxResult.No)
                    return;


                // Each package element names a zip entry; each entry is copied into its own memory
                // stream, in manifest order.
                var wxpackEntries = manifestDocument.GetElementsByTagName("package");
                // Every package element in the document is taken, whatever its depth, and its name
                // attribute must match an entry name inside the same archive.
                foreach (XmlNode entryNode in wxpackEntries)
                {
                    var entryName = ((XmlElement)entryNode).GetAttribute("name");
                    var entry = packageFile.GetEntry(entryName);
                    var memoryStream = new MemoryStream();
                    packageFile.GetInputStream(entry).CopyTo(memoryStream);
                    listOfWxpacks.Add(memoryStream);
                }
            }
            
            {
                // The initial Ok is a placeholder that the upload call replaces before the switch
                // reads it.
                var result = UploadPackageResultEnum.Ok;
                try
                {
                    // All collected streams go to the device in one upload call.
                    result = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UploadPackage(listOfWxpacks);
                    switch (result)
                    {
                        case Managers.DeviceCommunicationInterface.Base.UploadPackageResultEnum.Ok:
                            // The reset targets the same device whose family and model were
                            // checked against the manifest.
                            System.Action resetAction = () =>
                                new ResetCommand(UserDeviceForFirmwareUpdate).Execute(true);

                            // The reset is started in the background before the information box
                            // appears, so the message is shown while the reset runs.
                            resetAction.BeginInvoke(null, null);
                            // This information box appears only for an Ok result; none of the
                            // failure results below starts a reset.
                            WindowManager.Instance.ShowMessageBox(
                                WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.ResetDeviceInformation"),
                                WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.ResetDeviceInformationTitle"),
                                                                              340, 150);
                            break;
                        // Each known failure result shows its own translated text under the
                        // Attention title and leaves the device without a reset.
                        case UploadPackageResultEnum.OutOfMemory:
                            WindowManager.Instance.ShowMessageBox(
                                    WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate(
                                        "PopupMessage.UploadPackageOutOfMemoryFailure", "Text", "PopupMessage.UploadPackageOutOfMemoryFailure"),
                                    WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate(
                                        "PopupMessage.Attention"));
                            break;
                        case UploadPackageResultEnum.CorruptedFile:
                            WindowManager.Instance.ShowMessageBox(
                                    WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate(
                                        "PopupMessage.UploadPackageCorruptedFile", "Text", "PopupMessage.UploadPackageCorruptedFile"),
                                    WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate(
                                        "PopupMessage.Attention"));
                            break;
                        case UploadPackageResultEnum.IncompatibleModel:
                            WindowManager.Instance.ShowMessageBox(
                                    WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate(
                                        "PopupMessage.UploadPackageIncompatibleModel", "Text", "PopupMessage.UploadPackageIncompatibleModel"),
                                WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate(
                                    "PopupMessage.Attention"));
                            break;
                        // Any other result value throws here, and the general catch below logs it
                        // and shows the update-problem message.
                        default:
                            throw new NotImplementedException();
                    }
                }
                catch (ManagersException ex)
                {
                    // This specific catch must come before the general one; C# rejects a catch
                    // that the general handler would make unreachable. Managers errors go to the
                    // shared device-selection handling instead of the generic message.
                    DeviceSelectionHelper.ManageException(ex);
                }
                    catch (Exception ex)
                {
                    // The full exception text, stack included, is logged before the user sees the
                    // generic update-problem message.
                    WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(ApplicationDiagnostics.logLevels.Error, ex.ToString());
                    WindowManager.Instance.ShowMessageBox(
                        WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.ProblemInUpdate"),
                        WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.EnvironmentChanged.Title"));
                }
            }
        }

        /// <summary>
        /// Returns a translation key, not translated text.
        /// </summary>
        public override string GetExecutionMessage()
        {
            return "UpdatingFirmware.BusyContent";
        }

        /// <summary>
        /// Fills in only an empty or missing setting, so a path the user already stored is never
        /// overwritten; the default is a fixed subfolder under the common application data folder,
        /// joined with backslashes.
        /// </summary>
        private void SetDefaultPath(KnownProperties property)
        {
            // Fills in the default packages folder under common application data only when no path
            // is stored yet.
            if (string.IsNullOrEmpty((string)WindowManager.Instance.UIControllerComponent.SettingsManager.GetValue(property)))
            {
                WindowManager.Instance.UIControllerComponent.SettingsManager.SetValue(
                    property,
                    string.Format("{0}\\Velrara\\IVS UI\\DevicePackages", WindowManager.Instance.UIControllerComponent.VersionManager.CommonApplicationDataFolder)
                    );
            }
        }

        /// <summary>
        /// Stores the folder of the last package picked outside the standard packages folder.
        /// </summary>
        private void SetCustomPath(string path)
        {
            WindowManager.Instance.UIControllerComponent.SettingsManager.SetValue(KnownProperties.UpdateFirmwareCustomPath, path);
        }

        /// <summary>
        /// The stored value is cast to string; a missing value gives null or empty text, which
        /// customExecute handles by offering only the standard folder.
        /// </summary>
        private string GetCustomPath()
        {
            return (string)WindowManager.Instance.UIControllerComponent.SettingsManager.GetValue(KnownProperties.UpdateFirmwareCustomPath);
        }

        public void Dispose()
        {
            // Unsubscribes the same way as the disposal hook but does not log a failure.
            PopupManager.Current.Unsubscribe(this);
        }

        /// <summary>
        /// Gives the base command the same managers instance that customExecute uses for the
        /// upload.
        /// </summary>
        protected override Managers.Managers getManagers()
        {
            return WindowManager.Instance.UIControllerComponent.Managers;
        }
    }
}
