using Managers.PackTrack;
using System.ComponentModel;
using System.Windows;
using UIController.Base;

namespace UIController.ViewModels.PackTrackCalibration
{
    public class MarkerCalibrationViewModel : INotifyPropertyChanged
    {
        private PackTrack3DRealPoint _near;
        private PackTrack3DRealPoint _far;

        // Вывод, калибруется ли Packtrack обьект
        private bool _isCalibration;

        /// <summary>
        /// Расстояние до плоскости "Barrier zone", в метрах
        /// </summary>
        public PackTrack3DRealPoint Near { get { return _near; } }

        /// <summary>
        /// Расстояние до плоскости "Busy zone", в метрах
        /// </summary>
        public PackTrack3DRealPoint Far { get { return _far; } }

        public void InitPopupCalibration(Point position)
        {
            // With no calibration info the method returns early, leaving Near and Far at their
            // previous values without notification.
            _isCalibration = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.PackTrackCalibrationManager.LastPackTrackCalibrationInfo != null;
            // Если обьект для калибровки не существует, выходим.
            if (!_isCalibration) return;

            // The cast truncates the fraction, so a position of 10.7 maps to pixel 10.
            PackTrack2DImagePoint pack2D = new PackTrack2DImagePoint
            {
                XPixel = (int)position.X,
                YPixel = (int)position.Y,
            };

            // Перевод координат в метры в плоскости "Barrier Zone"
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.PackTrackCalibrationManager.PixelToPlaneCoordinates(PackTrackPlaneEnum.Near, pack2D, out _near);
            // Перевод координат в метры в плоскости "Busy Zone"
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.PackTrackCalibrationManager.PixelToPlaneCoordinates(PackTrackPlaneEnum.Far, pack2D, out _far);

            // The out arguments write the fields directly without notifying, so the view learns of
            // both new points only here.
            OnPropertyChanged("Near");
            OnPropertyChanged("Far");
        }

        #region Реализация интерфейса INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copy the handler first, so a subscriber removed between the null check and the call
            // cannot cause a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
