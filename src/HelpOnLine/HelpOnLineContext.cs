/*
 * Keeps one shared help context that turns a file name into the absolute Uri the help browsers
 * show. Setting SourceUriFileName, or changing Culture, recomputes SourceUri through GetUri. Each
 * SourceUri assignment raises a property-change notification.
 */
using System;
using System.Globalization;
using UIController.Helpers;

namespace HelpOnLine
{
    public class HelpOnLineContext :NotifyPropertyChangedBase
    {
        static HelpOnLineContext _instance;

        private HelpOnLineContext()
        {
            // The help panels' browsers follow SourceUri from now on.
            HelpBrowser.Register(this);
        }

        public static HelpOnLineContext Current
        {
            get
            {
                // The instance is created on the first read, so the constructor's registration
                // runs then.
                if (_instance==null)
                {
                    _instance = new HelpOnLineContext();
                }
                return _instance;
            }
        }
        private CultureInfo _cultureInfo;
        public CultureInfo Culture
        {
            get
            {
                // Until a culture is set, the first read fixes the current UI culture, and later
                // changes to it are not followed.
                if (_cultureInfo==null)
                {
                    _cultureInfo = CultureInfo.CurrentUICulture;
                }

                return _cultureInfo;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("Culture must not be null.");
                }
                // Assigning the same instance skips the recompute and notification.
                if (value != _cultureInfo)
                {
                    _cultureInfo = value;
                    SourceUri = this.GetUri();
                }
            }
        }

        protected Uri _sourceUri;
        protected string _sourceUriFileName;
        

        public string SourceUriFileName
        {
            get
            {
                return _sourceUriFileName;
            }
            set
            {
                _sourceUriFileName = value;
                // This recomputes even when the name is unchanged, so listeners are notified
                // again.
                SourceUri = this.GetUri();
            }
        }

        

        public Uri SourceUri 
        { 
            get 
            { 
                return _sourceUri; 
            }
            set
            {
                _sourceUri = value;
                RaisePropertyChanged(nameof(SourceUri));
            }
        }

        private Uri GetUri()
        {
            Uri uri = null;
            // A null file name yields a null SourceUri.
            if (SourceUriFileName != null && Culture != null)
            {
                
                // The name must already be an absolute URI, for example a file: URI, or the
                // constructor throws UriFormatException.
                uri = new Uri(
                    _sourceUriFileName,
                    
                    UriKind.Absolute);
            }
            return uri;
        }
    }
}
