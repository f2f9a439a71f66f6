/*
 * Main window contract: it builds windows from an interface type and arguments, swaps the content
 * placeholder, rebuilds the menu and toolbar for a device, and maps property-view interfaces to
 * view types.
 */
using BaseInterfaces;
using Common.Interfaces.Device;
using System;
using System.IO;
using System.Windows;

namespace UIController.WindowsInterfaces
{
    public interface IMainWindow
    {
        Window GetWindow(Type windowInterface, params object[] args);

        /// <summary>
        /// Like GetWindow, but it also hands back an int through the out parameter result.
        /// </summary>
        Window GetWindowWithResult(Type windowInterface, out int result, params object[] args);

        /// <summary>
        /// isMonitorWindow defaults to false and defaultRecipe to null, so callers may pass only
        /// the type.
        /// </summary>
        void ChangeContentPlaceholder(Type windowInterface, bool isMonitorWindow = false, IImageAcquisitionRecipeBase defaultRecipe = null, params object[] args);

        void ChangeMenuAndToolBar(IIVSDevice currentDevice, Stream xmlStream = null);

        Type GetDomainObjectPropertyViewType(Type propertiesViewInterfaceType);

        void RestoreCurrentUI();

        void CheckCustomParametersVisibility(bool isPresent);

        void LoadMainMenu();
    }
}
