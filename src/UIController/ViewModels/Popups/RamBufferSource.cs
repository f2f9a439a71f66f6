using System.Windows.Media;
using GalaSoft.MvvmLight;

namespace UIController.ViewModels.Popups
{
    /// <summary>
    /// One image of the RAM images buffer: the image, its file name and whether the user selected
    /// it.
    /// </summary>
    public class RamBufferSource : ObservableObject
    {
        private bool _isSelected;

        public RamBufferSource(ImageSource image, string name)
        {
            Image = image;
            Name = name;
        }

        public ImageSource Image { get; private set; }

        public string Name { get; private set; }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                RaisePropertyChanged("IsSelected");
            }
        }
    }
}
