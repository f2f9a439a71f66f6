using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Media;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Film-strip entry: an acquired image with the tool results the device returned for it. The
    /// image view follows a new Image set on the entry it shows.
    /// </summary>
    public class ImageAndToolResults : IImageAndToolResult, INotifyPropertyChanged
    {
        private ImageSource _image;

        public event PropertyChangedEventHandler PropertyChanged;

        public int IarId { get; set; }

        public ImageSource Image
        {
            get { return _image; }
            set
            {
                _image = value;
                var handler = PropertyChanged;
                if (handler != null)
                {
                    handler(this, new PropertyChangedEventArgs("Image"));
                }
            }
        }

        public IList<ImageSource> ImagesResult { get; set; }
        public bool IsJustAdded { get; set; }
        public int Ppi { get; set; }
        public int ProcessingTime { get; set; }
        public IAttResultType Results { get; set; }
    }
}
