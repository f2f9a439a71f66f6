/*
 * Code-behind for an output message panel. When its context is an IOutputMessageType, it mirrors
 * the current user type onto the message and shows or collapses the collection separator control
 * from the message's referenced events. The constructor applies that rule once and again on every
 * change to ReferencedEvents. User changes are queued onto the UI dispatcher, and the Unloaded
 * handler removes both subscriptions.
 */
using System;
using System.Linq;
using System.Windows;
using Common.Interfaces.DomainObjects;
using UIController.Base;
using System.Windows.Controls;
using BaseInterfaces;
using Common.Interfaces.Plugin;
using Microsoft.Win32;
using HelpOnLine;
using UIController.Helpers;
using Localization;
using BaseInterfaces.Enums;

namespace IVS_UI.Views.PropertyViews
{
    /// <summary>
    /// Interaction logic for OutputMessagePropertiesView.xaml
    /// </summary>
    public partial class OutputMessagePropertiesView : UserControl, IOutputMessagePropertiesView
    {
        public OutputMessagePropertiesView(IJobBase job, IEnvironmentBase environment, IHardwareInfoBase hardwareInfo,
             IKernelCommands kernelCommands, object propertyViewDataContext)
        {
            KernelCommands = kernelCommands;
            DataContext = propertyViewDataContext;
            InitializeComponent();
            // For any other context type, no handlers are attached and the separator rule is never
            // applied.
            if (DataContext is IOutputMessageType)
            {
                (DataContext as IOutputMessageType).CurrentUserType = UIController.Base.WindowManager.Instance.UIControllerComponent.Managers.UserManager.CurrentUser.Type;
                UIController.Base.WindowManager.Instance.UIControllerComponent.Managers.UserManager.CurrentUserChanged += OnCurrentUserChanged;

                (DataContext as IOutputMessageType).ReferencedEvents.CollectionChanged += ReferencedEventsOnCollectionChanged;
                // Applied once here because the collection-changed handler only covers later edits
                // to ReferencedEvents.
                ApplyHardcodedRules(DataContext as IOutputMessageType);
            }

            Unloaded += OnPvUnloaded;
        }

        /// <summary>
        /// Runs on every add, remove, replace or reset of ReferencedEvents and evaluates the rule
        /// against the current DataContext.
        /// </summary>
        private void ReferencedEventsOnCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
           //rule: don't show hecks failure,mult. rd events
            ApplyHardcodedRules(DataContext as IOutputMessageType);
        }

        private void ApplyHardcodedRules(IOutputMessageType message)
        {
            // Visible needs IsCollectionSeparatorVisible and either no referenced events or at
            // least one whose ItemName is neither "Failure" nor "Multiple Read". With the flag
            // true, events [Failure, Multiple Read] collapse it, while an empty list or [Failure,
            // any other name] show it. Collapsed frees its layout space.
            CollectionSeparatorParamControl.Visibility =
                (message.ReferencedEvents.Any(eventType => eventType.ItemName != "Failure" && eventType.ItemName != "Multiple Read") ||
                 message.ReferencedEvents.Count == 0) && message.IsCollectionSeparatorVisible
                    ? Visibility.Visible
                    : Visibility.Collapsed;
        }

        private void OnPvUnloaded(object sender, RoutedEventArgs e)
        {
            // The type is checked again at unload time, so the handlers come off only if the
            // context is still an IOutputMessageType.
            if (DataContext is IOutputMessageType)
            {
                (DataContext as IOutputMessageType).ReferencedEvents.CollectionChanged -= ReferencedEventsOnCollectionChanged;
                UIController.Base.WindowManager.Instance.UIControllerComponent.Managers.UserManager.CurrentUserChanged -= OnCurrentUserChanged;
            }
        }


        #region IPropertiesViewBase implementation

        /// <summary>
        /// Command interface handed in by the creator of the panel; the panel only stores it.
        /// </summary>
        public IKernelCommands KernelCommands { get; set; }

        private void OnCurrentUserChanged(IUser obj)
        {
            // The queued action casts DataContext with as and dereferences it, so it relies on the
            // context still being an IOutputMessageType when it runs on the UI thread.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                (DataContext as IOutputMessageType).CurrentUserType = obj.Type;
            }));
        }

        #endregion
    }
}
