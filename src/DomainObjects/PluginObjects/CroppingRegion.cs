/*
 * Wraps a cropping-region element whose settings live as typed entries in the inherited _params
 * table and exposes them as plain properties. Geometry is reached through the nested ROI object
 * stored under "croppingregionroi", whose "crlocation" and "size" children back X, Y, Width and
 * Height. Those setters are private, so position and extent change only through Relocate and
 * Resize. A static counter numbers instances as they are built, and Dispose releases the ROI.
 */
namespace DomainObjects.PluginObjects
{
    using System;
    using System.Xml;
    using System.Xml.Schema;
    using Base;
    using BaseInterfaces.Enums;
    using Common;
    using Common.Helpers;
    using Common.Interfaces;
    using Common.Interfaces.DomainObjects;

    /// <summary>
    /// The cropping region domain object.
    /// </summary>
    [Serializable]
    public class CroppingRegion : DomainObjectBase, ICroppingRegionType, IDisposable
    {
        /// <summary>
        /// Shared by all instances; holds the Key that the next constructed region will receive.
        /// </summary>
        private static int _instancesCount = 0;

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CroppingRegion"/> class.
        /// </summary>
        /// <param name="name">
        /// The name.
        /// </param>
        /// <param name="doc">
        /// The XmlDocument for further object creation.
        /// </param>
        /// <param name="schema">
        /// The schema.
        /// </param>
        public CroppingRegion(string name, IExtendedXmlDocument doc, XmlSchema schema) : base(name, doc, schema)
        {
            // Numbering starts from the current counter: with it at 0, the first region gets Key 0
            // and the second gets Key 1.
            Key = _instancesCount;
            _instancesCount++;
        }

        /// <summary>
        /// Gets the instances count.
        /// </summary>
        /// <value>
        /// The instances count.
        /// </value>
        public static int InstancesCount
        {
            get { return _instancesCount; }
            // Setting this lets later regions reuse Keys already handed out; for example, setting
            // 0 makes the next region Key 0 again.
            set { _instancesCount = value; }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the code resolution.
        /// </summary>
        public double CodeResolution
        {
            get { return ((IParam<double>)_params["coderesolution"]).Value; }
            set
            {
                ((IParam<double>)_params["coderesolution"]).Value = value;
                // Raised after the param is written, so listeners read the new value; the int
                // settings further down raise no notification.
                RaisePropertyChanged("CodeResolution");
            }
        }

        /// <summary>
        /// Gets or sets the line speed.
        /// </summary>
        public int LineSpeed
        {
            get { return ((IParam<int>)_params["linespeed"]).Value; }
            set
            {
                ((IParam<int>)_params["linespeed"]).Value = value;
                RaisePropertyChanged("LineSpeed");
            }
        }
        /// <summary>
        /// Kept in a field rather than in _params, unlike the other settings of this class.
        /// </summary>
        private bool _areRegionPropertiesVisible;
        public bool AreRegionPropertiesVisible
        {
            get { return _areRegionPropertiesVisible; }
            set
            {
                _areRegionPropertiesVisible = value;
                RaisePropertyChanged("AreRegionPropertiesVisible");
            }
        }
        #endregion

        public int PixelBurstLength
        {
            get { return (_params["pixelburstlength"] as IParam<int>).Value; }
            set { (_params["pixelburstlength"] as IParam<int>).Value = value; }
        }

        public int ImageBinding
        {
            get { return (_params["imagebinning"] as IParam<int>).Value; }
            set { (_params["imagebinning"] as IParam<int>).Value = value; }
        }

        public int ImageSubSampling
        {
            get { return (_params["imagesubsampling"] as IParam<int>).Value; }
            set { (_params["imagesubsampling"] as IParam<int>).Value = value; }
        }

        public int ImagePolarity
        {
            get { return (_params["imagepolarity"] as IParam<int>).Value; }
            set { (_params["imagepolarity"] as IParam<int>).Value = value; }
        }

        public int Gain
        {
            get { return (_params["gain"] as IParam<int>).Value; }
            set { (_params["gain"] as IParam<int>).Value = value; }
        }

        public int Key { get; set; }

        public ICrRoiType CroppingRegionRoi
        {
            get
            {
                // A direct cast, so an entry of another type throws InvalidCastException instead
                // of yielding null as the private crRoi accessor does.
                return (CroppingRegionRoi) _params["croppingregionroi"];
            }
            set
            {
                // The outgoing object is unsubscribed while it is still in the table, then the new
                // one is stored and subscribed, so only the current ROI stays subscribed.
                RemoveSubscription(_params["croppingregionroi"]);
                _params["croppingregionroi"] = value;
                AddSubscription(_params["croppingregionroi"]);
            }
        }


        /// <summary>
        /// Both private accessors below depend on this; if the entry is missing, reading crLocation
        /// or crSize throws NullReferenceException.
        /// </summary>
        private ICrRoiType crRoi
        {
            get 
            {
                return _params["croppingregionroi"] as ICrRoiType;
            }
        }

        private ICrLocationType crLocation
        {
            get
            {
                return crRoi["crlocation"] as ICrLocationType;
            }
        }

        private ICrSizeType crSize
        {
            get
            {
                return crRoi["size"] as ICrSizeType;
            }
        }

        public int Height
        {
            get
            {
                return (crSize["height"] as IParam<int>).Value;
            }
            // Private so that size changes go through Resize.
            private set
            {
                (crSize["height"] as IParam<int>).Value = value;
            }
        }

        public int Width
        {
            get
            {
                return (crSize["width"] as IParam<int>).Value;
            }
            private set
            {
                (crSize["width"] as IParam<int>).Value = value;
            }
        }

        public int X
        {
            get
            {
                return crLocation.X;
            }
            private set
            {
                crLocation.X = value;
            }
        }

        public int Y
        {
            get
            {
                return crLocation.Y;
            }
            private set
            {
                crLocation.Y = value;
            }
        }

        /// <summary>
        /// Sets X before Y, with no check against the ROI's MaxX and MaxY bounds.
        /// </summary>
        public void Relocate(int x, int y)
        {
            X = x;
            Y = y;
        }

        /// <summary>
        /// Width is written before Height, and neither is checked against the ROI's MinWidth or
        /// MaxWidth here.
        /// </summary>
        public void Resize(int width, int height)
        {
            Width = width;
            Height = height;
        }

        /// <summary>
        /// Returns the param object itself rather than its value, so callers work with the
        /// IParam&lt;int&gt; directly.
        /// </summary>
        public IParam<int> GainIncreasing
        {
            get { return _params["gainincreasing"] as IParam<int>; }
        }

        public IParam<int> ExposureTime
        {
            get { return _params["exposuretime"] as IParam<int>; }
        }

        /// <summary>
        /// Gets the name of the xsd type.
        /// </summary>
        /// <returns>The name of the XSD type.</returns>
        protected override string GetXsdTypeName()
        {
            return "croppingRegionType";
        }

        /// <summary>
        /// Gets the name of the XML element.
        /// </summary>
        /// <returns>The name of the XML element.</returns>
        protected override string GetElementName()
        {
            return typeof(CroppingRegion).Name.ToLower();
        }



        /// <summary>
        /// Releases the ROI held under "croppingregionroi"; when that entry is null both checks
        /// fail and nothing is disposed.
        /// </summary>
        public void Dispose()
        {
            if (crRoi != null)
            {
                ((IDisposable)crRoi).Dispose();
            }
            if(CroppingRegionRoi != null)
            {
                ((IDisposable)CroppingRegionRoi).Dispose();
            }
        }
    }
}
