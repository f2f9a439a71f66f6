/*
 * Models a region of interest as a location and a size object taken from the inherited _params
 * table, and derives its allowed bounds from an attached acquisition sensor. Location and Size are
 * cached references, set in the constructor and set again in PostParse so they follow the parsed
 * entries. Assigning AcquisitionSensor or calling Initialize runs RecalculateRoiBounds, which
 * publishes the Min/Max limits through property change notifications. SizeChanged notifies
 * RoiChange subscribers and then raises the atomic change event.
 */
namespace DomainObjects.PluginObjects
{
    using System;
    using System.Xml.Schema;
    using Base;
    using Common.Helpers;
    using Common.Interfaces;
    using Common.Interfaces.DomainObjects;

    using BaseInterfaces;
    
    public class CroppingRegionRoi : DomainObjectBase, ICrRoiType
    {
        private const int MIN_LOCATION_VALUE = 0;
        /// <summary>
        /// Smallest width or height before it is rounded up to the sensor step.
        /// </summary>
        private const int MIN_TOOL_SIZE = 50;

        private ISizeType _size;

        public CroppingRegionRoi(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {
            Location = (Location)_params["crlocation"];
            Size = (Size)_params["size"];
        }

        private IAcquisitionSensorBase _acquisitionSensor;

        public event EventHandler RoiChange;

        #region Public Properties

        public ILocationType Location
        {
            get;
            set;   
        }

        public ISizeType Size
        {
            get
            {
                return _size;
            }
            set
            {
                _size = value;
            }
        }


        private int _maxY;
        public int MaxX
        {
            get
            {
                return _maxX;
            }
            set
            {
                _maxX = value;
                RaisePropertyChanged(() => MaxX);
            }
        }
        /// <summary>
        /// Fixed at MIN_LOCATION_VALUE, so only the upper position limits vary with the sensor.
        /// </summary>
        public int MinX
        {
            get
            {
                return MIN_LOCATION_VALUE;
            }

        }
        public int MaxY
        {
            get
            {
                return _maxY;
            }
            set
            {
                _maxY = value;
                RaisePropertyChanged(() => MaxY);
            }
        }

        public int MinY
        {
            get
            {
                return MIN_LOCATION_VALUE;
            }
        }

        private int _maxWidth;
        public int MaxWidth
        {
            get
            {
                return _maxWidth;
            }
            set
            {
                _maxWidth = value;
                RaisePropertyChanged(() => MaxWidth);
            }
        }

        private int _minWidth;
        public int MinWidth
        {
            get
            {
                return _minWidth;
            }
            set
            {
                _minWidth = value;
                RaisePropertyChanged(() => MinWidth);
            }
        }

        private int _maxHeight;
        public int MaxHeight
        {
            get
            {
                return _maxHeight;
            }
            set
            {
                _maxHeight = value;
                RaisePropertyChanged(() => MaxHeight);
            }
        }

        private int _minHeight;
        public int MinHeight
        {
            get
            {
                return _minHeight;
            }
            set
            {
                _minHeight = value;
                RaisePropertyChanged(() => MinHeight);
            }
        }

        private int _maxX;

        public void InvokeAtomicEvent()
        {
            InvokeAtomicChangeEvent(true, true);
        }

        /// <summary>
        /// RoiChange subscribers run first, then the atomic change event is raised with both flags
        /// true.
        /// </summary>
        public void SizeChanged()
        {
            if (RoiChange != null)
            {
                RoiChange(this, EventArgs.Empty);
            }

            InvokeAtomicChangeEvent(true, true);
        }

        public BaseInterfaces.IAcquisitionSensorBase AcquisitionSensor
        {
            get
            {
                return _acquisitionSensor;
            }

            set
            {
                _acquisitionSensor = value;
                // Bounds are recalculated on every assignment; a null sensor leaves all bounds at
                // their previous values.
                RecalculateRoiBounds();
            }
        }

        public void Initialize(BaseInterfaces.IAcquisitionSensorBase acquisitionSensor)
        {
            AcquisitionSensor = acquisitionSensor;

            // Stretches the ROI to the full sensor area and leaves Location unchanged. The second
            // recalculation is needed because the one in the setter ran with the old size, so MaxX
            // and MaxY reach 0 only here.
            Size.Height = acquisitionSensor.Height;
            Size.Width = acquisitionSensor.Width;
            RecalculateRoiBounds();
        }
        #endregion

        #region Protected Methods

        protected override void PostParse()
        {
            // Parsing can replace the param entries, so the cached references are refreshed to
            // point at the parsed objects.
            Location = (Location)_params["crlocation"];
            Size = (Size)_params["size"];
        }

        /// <summary>
        /// Gets the name of the xsd type.
        /// </summary>
        /// <returns>The name of the XSD type.</returns>
        protected override string GetXsdTypeName()
        {
            return "crRoiType";
        }

        /// <summary>
        /// Gets the name of the XML element.
        /// </summary>
        /// <returns>The name of the XML element.</returns>
        protected override string GetElementName()
        {
            return typeof(CroppingRegionRoi).Name.ToLower();
        }
        #endregion




        /// <summary>
        /// WidthStep and HeightStep must be nonzero, or the modulo throws DivideByZeroException.
        /// The minimum sizes round MIN_TOOL_SIZE up to the next step multiple: with WidthStep 16,
        /// 50 % 16 = 2, so MinWidth = 50 - 2 + 16 = 64.
        /// </summary>
        public void RecalculateRoiBounds()
        {
            if (AcquisitionSensor == null)
            {
                return;
            }

            //width and height calculation
            MinWidth = MIN_TOOL_SIZE % AcquisitionSensor.WidthStep == 0 ? MIN_TOOL_SIZE : MIN_TOOL_SIZE - MIN_TOOL_SIZE % AcquisitionSensor.WidthStep + AcquisitionSensor.WidthStep;
            // The space to the right of Location.X, rounded down to a step multiple: with sensor
            // Width 1280, X 100 and step 16, 1180 - 1180 % 16 = 1168.
            MaxWidth = AcquisitionSensor.Width - Location.X - (AcquisitionSensor.Width - Location.X) % AcquisitionSensor.WidthStep; 
            

            MinHeight = MIN_TOOL_SIZE % AcquisitionSensor.HeightStep == 0 ? MIN_TOOL_SIZE : MIN_TOOL_SIZE - MIN_TOOL_SIZE % AcquisitionSensor.HeightStep + AcquisitionSensor.HeightStep;
            MaxHeight = AcquisitionSensor.Height - Location.Y - (AcquisitionSensor.Height - Location.Y) % AcquisitionSensor.HeightStep;

            // If the ROI is wider than the sensor, MaxX keeps its previous value instead of going
            // negative; MaxY below is handled the same way.
            if (Size.Width <= AcquisitionSensor.Width)
            {
                MaxX = AcquisitionSensor.Width - Size.Width;
            }

            if (Size.Height <= AcquisitionSensor.Height)
            {
                MaxY = AcquisitionSensor.Height - Size.Height;
            }
        }

        public void Dispose()
        {
            // Drops all RoiChange subscribers so this object no longer references them.
            RoiChange = null;
        }
    }
}
