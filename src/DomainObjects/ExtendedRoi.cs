/*
 * Models a rectangular region of interest whose "location" child is its centre and whose "size"
 * child is its width and height. Stored schema values use a scale where BASE_ROI_SIZE (100000)
 * spans a cropping region. CorrectLocation(ICrRoiType) converts them to pixels of that region.
 * ConvertRoiSize, run from PreSerialize when a correcting ROI is set, converts pixels back to the
 * scale. RecalculateRoiBounds derives the allowed size range and centre range from the outer
 * cropping region, or from the Parent ROI. The ExtendedLocation and ExtendedSize setters call it
 * so their clamping uses current limits. No bounds are computed until OuterCroppingRegionRoi is
 * set.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Schema;
using Common.Helpers;
using Common.Interfaces.DomainObjects;

namespace DomainObjects
{
    [DataContract]
    public class ExtendedRoi : Base.DomainObjectBase, IRoiType
    {
        /// <summary>
        /// MIN_ROI_SIZE is the pixel floor for width and height. BASE_ROI_SIZE is the full extent
        /// on the stored scale, and BASE_ROI_LOCATION, half of it, is the centre of that scale.
        /// </summary>
        private const int MIN_ROI_SIZE = 50;
        private const string ELEMENT_NAME = "extendedroi";
        private const int BASE_ROI_SIZE = 100000;
        private const int BASE_ROI_LOCATION = 50000;

        /// <summary>
        /// Static counter shared by every instance; each construction takes the next value as its
        /// Key, starting at 0.
        /// </summary>
        private static int _instancesCount;
        private ICrRoiType _outerCroppingRegionRoi;
        private double _minWidth;
        private double _minHeight;
        private double _maxWidth;
        private double _maxHeight;
        private double _minX;
        private double _minY;
        private double _maxX;
        private double _maxY;

        /// <summary>
        /// Occurs when roi is changed.
        /// </summary>
        [field: NonSerialized]
        public event EventHandler RoiChange;

        /// <summary>
        /// Only this overload subscribes to Location's PropertyChanged, so moving the centre
        /// recomputes bounds. The explicit cast throws if Location does not implement
        /// INotifyPropertyChanged.
        /// </summary>
        public ExtendedRoi(IExtendedXmlDocument name, XmlSchema schema)
            : this(ELEMENT_NAME, name, schema)
        {
            ((INotifyPropertyChanged)Location).PropertyChanged += Size_PropertyChanged;
        }

        public ExtendedRoi(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {
            Key = _instancesCount++;
        }

        /// <summary>
        /// Gets the location.
        /// </summary>
        [DataMember]
        public ILocationType Location
        {
            get
            {
                return ((ILocationType)_params[@"location"]);
            }
        }

        /// <summary>
        /// Gets the size.
        /// </summary>
        [DataMember]
        public ISizeType Size
        {
            get
            {
                return ((ISizeType)_params[@"size"]);
            }
        }

        /// <summary>
        /// Gets/sets the identity key.
        /// </summary>
        public int Key { get; set; }

        /// <summary>
        /// Gets/sets the minimal width in pixels that roi can set.
        /// </summary>
        public double MinWidth
        {
            get
            {
                return _minWidth;
            }
            set
            {
                _minWidth = value;
                this.RaisePropertyChanged("MinWidth");
            }
        }

        /// <summary>
        /// Gets/sets the minimal height in pixels that roi can set.
        /// </summary>
        public double MinHeight
        {
            get
            {
                return _minHeight;
            }
            set
            {
                _minHeight = value;
                this.RaisePropertyChanged("MinHeight");
            }
        }

        /// <summary>
        /// Gets/sets the maximum width in pixels that roi can set.
        /// </summary>
        public double MaxWidth
        {
            get
            {
                return _maxWidth;
            }
            set
            {
                _maxWidth = value;
                this.RaisePropertyChanged("MaxWidth");
            }
        }

        /// <summary>
        /// Gets/sets the maximum height in pixels that roi can set.
        /// </summary>
        public double MaxHeight
        {
            get
            {
                return _maxHeight;
            }
            set
            {
                _maxHeight = value;
                this.RaisePropertyChanged("MaxHeight");
            }
        }

        /// <summary>
        /// Gets/sets the X coordinate minimum boundary.
        /// </summary>
        public double MinX
        {
            get
            {
                return this._minX;
            }

            set
            {
                this._minX = value;
                this.RaisePropertyChanged("MinX");
            }
        }

        /// <summary>
        /// Gets/sets the Y coordinate minimum boundary.
        /// </summary>
        public double MinY
        {
            get
            {
                return this._minY;
            }

            set
            {
                this._minY = value;
                this.RaisePropertyChanged("MinY");
            }
        }

        /// <summary>
        /// Gets/sets the X coordinate maximum boundary.
        /// </summary>
        public double MaxX
        {
            get { return _maxX; }
            set
            {
                _maxX = value;
                RaisePropertyChanged("MaxX");
            }
        }

        /// <summary>
        /// Gets/sets the Y coordinate maximum boundary.
        /// </summary>
        public double MaxY
        {
            get { return _maxY; }
            set
            {
                _maxY = value;
                RaisePropertyChanged("MaxY");
            }
        }

        /// <summary>
        /// Gets/sets parent roi that is enclosing current roi.
        /// </summary>
        public IRoiType Parent { get; set; }

        /// <summary>
        /// Gets/sets outer cropping region roi.
        /// </summary>
        public ICrRoiType OuterCroppingRegionRoi
        {
            get { return _outerCroppingRegionRoi; }
            set
            {
                _outerCroppingRegionRoi = value;
                
                if (_outerCroppingRegionRoi != null)
                {
                    RecalculateRoiBounds();
                }
            }
        }

        /// <summary>
        /// Corrects roi location according to location of reference roi.
        /// </summary>
        /// <param name="x">X roi.</param>
        /// <param name="y">Y roi.</param>
        public void CorrectLocation(int x, int y)
        {
            Location.X += x;
            Location.Y += y;
        }

        /// <summary>
        /// The initializer runs after the constructor, so X/Y take the given values while
        /// DoubleX/DoubleY keep the parameter values read in the constructor.
        /// </summary>
        public ILocationType GetNewLocation(int x, int y)
        {
            var location = new ExtendedLocation(OwnerDocument as IExtendedXmlDocument, _baseSchema) { X = x, Y = y };
            return location;
        }

        private ICrRoiType _correctingRoi;

        /// <summary>
        /// Sets Cr roi that is used to convert absolute roi to percentage roi.
        /// </summary>
        /// <param name="roi">Cr roi.</param>
        public void SetCorrectingRoi(ICrRoiType roi)
        {
            _correctingRoi = roi;
        }

        /// <summary>
        /// Gets new roi according to enclosed cropping region roi.
        /// 
        /// Note: please do not change this method.
        /// </summary>
        /// <param name="croppingRegionRoi">Cr roi.</param>
        /// <returns>New roi.</returns>
        public IRoiType GetNewRoi(IRoi croppingRegionRoi)
        {
            var newRoi = new ExtendedRoi(OwnerDocument as IExtendedXmlDocument, _baseSchema);
            newRoi.Location.X = Location.X - croppingRegionRoi.Location.X;
            (newRoi.Location["x"] as Param<int>).Value = newRoi.Location.X;
            newRoi.Location.Y = Location.Y - croppingRegionRoi.Location.Y;
            (newRoi.Location["y"] as Param<int>).Value = newRoi.Location.Y;
            newRoi.Size.Width = Size.Width;
            newRoi.Size.Height = Size.Height;
            return newRoi;
        }

        /// <summary>
        /// Each branch converts only a value that still equals its schema value, meaning it is not
        /// yet converted, or a width or height that exceeds the region. Example: region width 1921,
        /// SchemaWidth 25000: 1921*25000/100000 = 480.25, ceiling 481, made even 480, capped at
        /// SchemaWidth, floored at 50.
        /// </summary>
        public void CorrectLocation(ICrRoiType crRoi)
        {
            if (Size.Width == (Size as ExtendedSize).SchemaWidth || Size.Width > crRoi.Size.Width)
            {
                double floatWidth = Math.Ceiling(crRoi.Size.Width * (Size as ExtendedSize).SchemaWidth / (double)BASE_ROI_SIZE);
                int intWidth = ((int)(floatWidth - floatWidth % 2)) <= (Size as ExtendedSize).SchemaWidth ? (int)(floatWidth - floatWidth % 2) : (Size as ExtendedSize).SchemaWidth;
                Size.Width = intWidth >= MIN_ROI_SIZE ? intWidth : MIN_ROI_SIZE;
            }

            if (Size.Height == (Size as ExtendedSize).SchemaHeight || Size.Height > crRoi.Size.Height)
            {
                double floatHeight = Math.Ceiling(crRoi.Size.Height * (Size as ExtendedSize).SchemaHeight / (double)BASE_ROI_SIZE);
                int intHeight = ((int)(floatHeight - floatHeight % 2)) <= (Size as ExtendedSize).SchemaHeight ? (int)(floatHeight - floatHeight % 2) : (Size as ExtendedSize).SchemaHeight;
                Size.Height = intHeight >= MIN_ROI_SIZE ? intHeight : MIN_ROI_SIZE;
            }

            // Example: region width 1920, SchemaX 50000 gives DoubleX 960. An exact .5 rounds to
            // the even neighbour.
            if (Location.DoubleX == Location.SchemaX)
            {
                double newX = crRoi.Size.Width * Location.SchemaX / (double)BASE_ROI_SIZE;
                Location.DoubleX = Math.Round(newX, MidpointRounding.ToEven);
            }

            if (Location.DoubleY == Location.SchemaY)
            {
                double newY = crRoi.Size.Height * Location.SchemaY / (double)BASE_ROI_SIZE;
                Location.DoubleY = Math.Round(newY, MidpointRounding.ToEven);
            }
            
            // Set last so that the bounds recalculation it triggers sees the converted size and
            // centre.
            OuterCroppingRegionRoi = crRoi;
        }

        /// <summary>
        /// Forwards to the base atomic change event with the flags false, true.
        /// </summary>
        public void InvokeAtomicEvent()
        {
            this.InvokeAtomicChangeEvent(false, true);
        }

        /// <summary>
        /// Null is rejected; otherwise only the five listed ROI element names are accepted.
        /// </summary>
        protected override bool ValidateInputXml(XmlElement element)
        {
            if (element == null || (element.LocalName != "workingroi" && element.LocalName != "searchingroi" && element.LocalName != "templaterois" && element.LocalName != "fonttemplaterois" && element.LocalName != "fontsearchingroi"))
            {
                return false;
            }

            return true;
        }

        protected override String GetXsdTypeName()
        {
            return "roiType";
        }

        protected override String GetElementName()
        {
            return ELEMENT_NAME;
        }

        /// <summary>
        /// Attached to Location's notifications; sender and arguments are ignored and bounds are
        /// recomputed once a cropping region exists.
        /// </summary>
        private void Size_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (OuterCroppingRegionRoi == null)
            {
                return;
            }

            RecalculateRoiBounds();
        }

        /// <summary>
        /// insideContourL/R/U/D are the distances from the centre to the left, right, top and
        /// bottom edges of the enclosing area. That area is the cropping region starting at 0 when
        /// there is no Parent, or else the Parent rectangle around its centre. Example with no
        /// Parent: region 1920x1080, centre (600,400) and size 200x100 give L 600, R 1320, U 400
        /// and D 680. That yields MaxWidth 1200, MaxHeight 800, MinX 100, MaxX 1820, MinY 50 and
        /// MaxY 1030.
        /// </summary>
        public void RecalculateRoiBounds()
        {
            if (OuterCroppingRegionRoi == null)
            {
                return;
            }

            double insideContourL = Parent == null ? Location.DoubleX : Location.DoubleX - (Parent.Location.X - Parent.Size.Width / 2);
            double insideContourR = Parent == null ? OuterCroppingRegionRoi.Size.Width - Location.DoubleX : (Parent.Location.DoubleX + Parent.Size.Width / 2) - Location.DoubleX;
            double insideContourU = Parent == null ? Location.DoubleY : Location.DoubleY - (Parent.Location.DoubleY - Parent.Size.Height / 2);
            double insideContourD = Parent == null ? OuterCroppingRegionRoi.Size.Height - Location.DoubleY : (Parent.Location.Y + (Parent.Size.Height / 2)) - Location.DoubleY;

            // Minimums scale the parameter MinValue to pixels and never drop below 50. Example:
            // MinValue 1000 on width 1920 is 19.2, so MinWidth is 50. Maximums are twice the
            // nearer edge distance, so the ROI stays symmetric about its centre.
            MinWidth = ((Size[@"width"] as IParam<int>).MinValue * (OuterCroppingRegionRoi.Size.Width / (double)BASE_ROI_SIZE)) > MIN_ROI_SIZE ? (Size[@"width"] as IParam<int>).MinValue * (OuterCroppingRegionRoi.Size.Width / (double)BASE_ROI_SIZE) : MIN_ROI_SIZE;
            MaxWidth = (insideContourL < insideContourR) ? insideContourL * 2d : insideContourR * 2d;
            MinHeight = ((Size[@"height"] as IParam<int>).MinValue * (OuterCroppingRegionRoi.Size.Height / (double)BASE_ROI_SIZE)) > MIN_ROI_SIZE ? (Size[@"height"] as IParam<int>).MinValue * (OuterCroppingRegionRoi.Size.Height / (double)BASE_ROI_SIZE) : MIN_ROI_SIZE;
            MaxHeight = (insideContourU < insideContourD) ? insideContourU * 2d : insideContourD * 2d;

            // When the centre is so close to an edge that the symmetric maximum falls below the
            // minimum, the maximum falls back to the full region dimension.
            if (MaxHeight < MinHeight)
            {
                MaxHeight = OuterCroppingRegionRoi.Size.Height;
            }

            if (MaxWidth < MinWidth)
            {
                MaxWidth = OuterCroppingRegionRoi.Size.Width;
            }

            MinX = Location.X - insideContourL + Size.Width / 2;
            MinY = Location.Y - insideContourU + Size.Height / 2;
            MaxX = Location.X + insideContourR - Size.Width / 2;
            MaxY = Location.Y + insideContourD - Size.Height / 2;
        }

        /// <summary>
        /// Requires _correctingRoi to be set, as PreSerialize ensures. If the ROI is wider than the
        /// correcting region or its right edge passes it, it is reset to the full span: x 50000,
        /// width 100000, and a centred working value set through PvX. Otherwise it is scaled
        /// proportionally. Example: DoubleX 960 and width 480 on 1920 give 50000 and 25000.
        /// </summary>
        public void ConvertRoiSize()
        {
            if (Size.Width > _correctingRoi.Size.Width || Location.DoubleX + Size.Width / 2 > _correctingRoi.Size.Width)
            {
                (Location["x"] as Param<int>).Value = BASE_ROI_LOCATION;
                (Size["width"] as Param<int>).Value = BASE_ROI_SIZE;
                Size.Width = _correctingRoi.Size.Width;
                (Location as ExtendedLocation).PvX = _correctingRoi.Size.Width / 2;
            }
            else
            {
                (Location["x"] as Param<int>).Value = decimal.ToInt32(Math.Round((decimal)(Location.DoubleX / _correctingRoi.Size.Width * BASE_ROI_SIZE), MidpointRounding.AwayFromZero));
                (Size["width"] as Param<int>).Value = decimal.ToInt32(Math.Round((decimal)((double)Size.Width / _correctingRoi.Size.Width * BASE_ROI_SIZE), MidpointRounding.AwayFromZero));
            }

            // Same conversion for the vertical axis, checking only the bottom edge.
            if (Size.Height > _correctingRoi.Size.Height || Location.DoubleY + Size.Height / 2 > _correctingRoi.Size.Height)
            {
                (Location["y"] as Param<int>).Value = BASE_ROI_LOCATION;
                (Size["height"] as Param<int>).Value = BASE_ROI_SIZE;
                Size.Height = _correctingRoi.Size.Height;
                (Location as ExtendedLocation).PvY = _correctingRoi.Size.Height / 2;
            }
            else
            {
                (Location["y"] as Param<int>).Value = decimal.ToInt32(Math.Round((decimal)(Location.DoubleY / _correctingRoi.Size.Height * BASE_ROI_SIZE), MidpointRounding.AwayFromZero));
                (Size["height"] as Param<int>).Value = decimal.ToInt32(Math.Round((decimal)((double)Size.Height / _correctingRoi.Size.Height * BASE_ROI_SIZE), MidpointRounding.AwayFromZero));
            }

            // Caps the stored width at twice the stored centre so the left edge is not below 0 on
            // the scale. Example: x 10000 with width 30000 becomes width 20000.
            if ((Size["width"] as Param<int>).Value > (Location["x"] as Param<int>).Value * 2)
            {
                (Size["width"] as Param<int>).Value = (Location["x"] as Param<int>).Value * 2;
            }

            if ((Size["height"] as Param<int>).Value > (Location["y"] as Param<int>).Value * 2)
            {
                (Size["height"] as Param<int>).Value = (Location["y"] as Param<int>).Value * 2;
            }
        }

        /// <summary>
        /// Converts to the stored scale only when a correcting ROI is set, then restores the saved
        /// notification flag; returning true lets serialization continue.
        /// </summary>
        protected override bool PreSerialize(XmlDocument xmlDoc, XmlElement element)
        {
            var oldIsNotificationEnabled = IsEnabledParamChangedNotification;

            if (_correctingRoi != null)
            {
                ConvertRoiSize();
            }

            IsEnabledParamChangedNotification = oldIsNotificationEnabled;
            return true;
        }

        /// <summary>
        /// Combines Key equality with each parameter compared by == against the other ROI's
        /// indexer; &amp; is not short-circuiting, so every parameter is evaluated.
        /// </summary>
        public bool Equals(IRoiType other)
        {
            var isEqual = Key == other.Key;
            return _params.Keys.Aggregate(isEqual, (current, k) => current & _params[k] == other[k]);
        }

        /// <summary>
        /// Builds a document rooted at "workingroi", inserts the XML declaration before it and
        /// saves it into a new MemoryStream. The caller owns the stream, which is left positioned
        /// at its end after writing.
        /// </summary>
        public MemoryStream Serialize()
        {
            var xmlDoc = new XmlDocument { PreserveWhitespace = true };
            var element = xmlDoc.CreateElement(@"workingroi");
            Serialize(xmlDoc, element, this);
            xmlDoc.AppendChild(element);

            var declaration = xmlDoc.CreateXmlDeclaration("1.0", "utf-8", null);
            xmlDoc.InsertBefore(declaration, xmlDoc.DocumentElement);
            var stream = new MemoryStream();
            xmlDoc.Save(stream);
            return stream;
        }

        /// <summary>
        /// Disposes both the correcting and the outer cropping ROI as objects owned by this ROI,
        /// and drops all RoiChange subscribers.
        /// </summary>
        public void Dispose()
        {
            if (_correctingRoi != null)
            {
                _correctingRoi.Dispose();
            }

            if (_outerCroppingRegionRoi != null)
            {
                _outerCroppingRegionRoi.Dispose();
            }

            RoiChange = null;
        }
    }
}
