/*
 * Builds the set of commands for one image acquisition recipe. Two of the commands, photometry
 * autolearn and focus autolearn, are created here; the other four are passed in by the caller.
 * Both autolearn commands share the parent's predicate to decide whether they can run. Each one
 * prepares a shared dialog view model with the current recipe and then opens its dialog. After a
 * confirmed focus dialog, the chosen density and field of view are written into caller-owned
 * dictionaries keyed by the recipe's ParamId. Dispose clears the references, and static counters
 * track how many instances have been created and disposed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Common.Interfaces.DialogWindows;
using Common.Interfaces.DomainObjects;
using Common.Interfaces.Plugin;
using GalaSoft.MvvmLight.CommandWpf;
using UIController.Base;
using UIController.Helpers;
using UIController.ViewModels.CodeAutolearn;


namespace UIController.ViewModels
{
    public class KernelCommands : IKernelCommands, IDisposable
    {
        #region Instance Counters
        /// <summary>
        /// These counters are shared by all instances. The constructor increments one and Dispose
        /// increments the other, so their difference is the number of instances not yet disposed.
        /// </summary>
        public static int NumberOfCreatedInstances = 0;
        public static int NumberOfDisposedInstances = 0;
        #endregion

        public KernelCommands(IImageAcquisitionRecipeType CurrentIar, Dictionary<int, string> IarFocusAutolearnDencityValues, Dictionary<int, string> IarFocusAutolearnFovValues, ICommand MatchCodeCommand, ICommand MessageCommand, ICommand OnHyperlinkClickedCommand, ICommand AcquirePPICommand, ICanChangeJobViewModel parentVm)
        {
            this.CurrentIar = CurrentIar;
            this.PhotometryAutolearnCommand = new RelayCommand(OnPhotometryAutolearn, parentVm.IsNotMonitorAndNotSlaveIDNet);
            this.FocusAutolearnCommand = new RelayCommand(OnFocusAutolearn, parentVm.IsNotMonitorAndNotSlaveIDNet);
            this.IarFocusAutolearnDencityValues = IarFocusAutolearnDencityValues;
            this.IarFocusAutolearnFovValues = IarFocusAutolearnFovValues;
            this.MatchCodeCommand = MatchCodeCommand;
            this.MessageCommand = MessageCommand;
            this.OnHyperlinkClickedCommand = OnHyperlinkClickedCommand;
            this.AcquirePPICommand = AcquirePPICommand;

            NumberOfCreatedInstances++;
        }

        public ICommand PhotometryAutolearnCommand { get; private set; }
        public ICommand FocusAutolearnCommand { get; private set; }
        public ICommand MatchCodeCommand { get; private set; }
        public ICommand MessageCommand { get; private set; }
        public ICommand OnHyperlinkClickedCommand { get; private set; }
        public ICommand AcquirePPICommand { get; private set; }

        private void OnPhotometryAutolearn()
        {
            // This requires at least one cropping region; First throws InvalidOperationException
            // when the collection is empty. Only the first region's exposure settings are used.
            var cr = (CurrentIar.CroppingRegions).First();
            PhotometryAutolearnDialogWindowViewModel.Current.Exposure = cr.ExposureTime.Value;
            // When the "exposuretime" entry is not an IParam, the limit falls back to int.MinValue
            // here and int.MaxValue on the next line, which leaves that bound effectively open.
            PhotometryAutolearnDialogWindowViewModel.Current.MinimumExposure = cr["exposuretime"] is IParam ? (int)(cr["exposuretime"] as IParam).MinValue : int.MinValue;
            PhotometryAutolearnDialogWindowViewModel.Current.MaximumExposure = cr["exposuretime"] is IParam ? (int)(cr["exposuretime"] as IParam).MaxValue : int.MaxValue;
            PhotometryAutolearnDialogWindowViewModel.Current.CurrentIar = CurrentIar;
            WindowManager.Instance.ShowAsDialog(typeof(IPhotometryAutolearnDialogWindow));
        }

        private void OnFocusAutolearn()
        {
            FocusAutolearnDialogWindowViewModel.Current.CurrentIar = CurrentIar;

            // When ShowAsDialog returns false, the method returns and neither dictionary is
            // changed.
            if (!WindowManager.Instance.ShowAsDialog(typeof(IFocusAutolearnDialogWindow)))
                return;

            var iarId = CurrentIar.ParamId;

            // This is an upsert keyed by the recipe's ParamId. For example, if iarId 3 is already
            // present its value is overwritten; otherwise a new entry is added. Because the
            // dictionaries were passed in by reference, the caller sees these values.
            if (IarFocusAutolearnDencityValues.ContainsKey(iarId))
                IarFocusAutolearnDencityValues[iarId] = FocusAutolearnDialogWindowViewModel.Current.ImageDencity;
            else
                IarFocusAutolearnDencityValues.Add(iarId, FocusAutolearnDialogWindowViewModel.Current.ImageDencity);

            if (IarFocusAutolearnFovValues.ContainsKey(iarId))
                IarFocusAutolearnFovValues[iarId] = FocusAutolearnDialogWindowViewModel.Current.FieldOfView;
            else
                IarFocusAutolearnFovValues.Add(iarId, FocusAutolearnDialogWindowViewModel.Current.FieldOfView);
        }

        private IImageAcquisitionRecipeType CurrentIar { get; set; }
        private Dictionary<int, string> IarFocusAutolearnDencityValues { get; set; }
        private Dictionary<int, string> IarFocusAutolearnFovValues { get; set; }


        #region Dispose

        /// <summary>
        /// Only references are cleared here. The dictionaries are not cleared because the caller
        /// owns them.
        /// </summary>
        public void Dispose()
        {
            CurrentIar = null;

            PhotometryAutolearnCommand = null;
            FocusAutolearnCommand = null;
            MatchCodeCommand = null;
            MessageCommand = null;
            OnHyperlinkClickedCommand = null;
            AcquirePPICommand = null;
            NumberOfDisposedInstances++;
        }

        #endregion
    }
}
