/*
 * Holds one point of a region of interest in two forms: the integer coordinates X/Y and the
 * fractional coordinates DoubleX/DoubleY. It also holds the schema parameters "x" and "y" that are
 * stored in the document. DoubleX/DoubleY keep X/Y in step by rounding, and when the point sits
 * under an ExtendedRoi node they make that ROI recompute its bounds. PvX/PvY are the editing
 * setters. They refresh the parent's bounds, clamp the value into the parent's MinX..MaxX or
 * MinY..MaxY, write it, and refresh the bounds again. The constructor and PostParse copy the
 * stored parameters into the working coordinates.
 */
using System;
using System.Runtime.Serialization;
using System.Windows;
using System.Xml;
using System.Xml.Schema;
using Common.Helpers;
using Common.Interfaces.DomainObjects;

namespace DomainObjects
{
    [DataContract]
    public class ExtendedLocation : Base.DomainObjectBase, ILocationType
    {
        private const string ELEMENT_NAME = "location";
        /// <summary>
        /// _x/_y are the rounded integer view of _doubleX/_doubleY; only the double setters update
        /// both.
        /// </summary>
        private int _y;
        private double _doubleX;
        private double _doubleY;
        private int _x;
        private static readonly string ClassName = typeof(ExtendedLocation).Name.ToLower();
        public event EventHandler ValueChanged;

        /// <summary>
        /// Writes only the integer field and raises "PvX"; _doubleX keeps its old value, so after
        /// ExtendedRoi.CorrectLocation(int, int) adds to X, X and DoubleX can differ.
        /// </summary>
        public int X
        {
            get
            {
                return _x;
            }
            set
            {
                _x = value;

                // Raise the property changed eventX.
                RaisePropertyChanged("PvX");
            }
        }

        public int Y
        {
            get
            {
                return _y;
            }
            set
            {
                _y = value;

                // Raise the property changed eventY.
                RaisePropertyChanged("PvY");
            }
        }

        /// <summary>
        /// Repeating the current value returns at once, so there is no rounding, no bounds
        /// recalculation and no notification.
        /// </summary>
        public double DoubleX
        {
            get { return _doubleX; }
            set
            {
                if (_doubleX == value)
                {
                    return;
                }

                // Math.Round with no mode rounds half to even: 2.5 gives X = 2 and 3.5 gives 4. X
                // is set before _doubleX, so the "PvX" raised inside X fires while DoubleX still
                // holds the old value; the final notification reports the finished pair.
                X = (int)Math.Round(value, 0);

                _doubleX = value;

                // Only a location whose ParentNode is an ExtendedRoi triggers bounds
                // recalculation; a detached location just stores the value.
                var parentExtroi = ParentNode as ExtendedRoi;
                if (parentExtroi != null)
                {
                    parentExtroi.RecalculateRoiBounds();
                }

                // Raise the property changed eventX.
                RaisePropertyChanged("PvX");
            }
        }

        public double DoubleY
        {
            get { return _doubleY; }
            set
            {
                if (_doubleY == value)
                {
                    return;
                }

                Y = (int)Math.Round(value, 0);

                _doubleY = value;

                var parentExtroi = ParentNode as ExtendedRoi;
                if (parentExtroi != null)
                {
                    parentExtroi.RecalculateRoiBounds();
                }

                // Raise the property changed eventY.
                RaisePropertyChanged("PvY");
            }
        }

        /// <summary>
        /// Requires ParentNode to be an ExtendedRoi, because the cast result is used without a
        /// check. Bounds are refreshed first so that MinX/MaxX reflect the ROI's current size and
        /// centre before clamping.
        /// </summary>
        public double PvX
        {
            get { return _doubleX; }
            set
            {
                var parent = ParentNode as ExtendedRoi;
                parent.RecalculateRoiBounds();

                if (_doubleX == value)
                {
                    return;
                }

                // Clamps to the nearer limit. Example: MaxX 300 and value 350 store 300. If the
                // point is already at 300, it returns with no notification.
                if (value > parent.MaxX)
                {
                    if (_doubleX == parent.MaxX)
                    {
                        return;
                    }

                    X = (int)Math.Round(parent.MaxX, 0);
                    _doubleX = parent.MaxX;
                }
                else if (value < parent.MinX)
                {
                    if (_doubleX == parent.MinX)
                    {
                        return;
                    }

                    X = (int)Math.Round(parent.MinX, 0);
                    _doubleX = parent.MinX;
                }
                else
                {
                    X = (int)Math.Round(value, 0);
                    _doubleX = value;
                }

                // Recomputed again because MinX..MaxX are derived from this location, and they
                // change once it moves.
                parent.RecalculateRoiBounds();

                // Raise the property changed eventPv.
                RaisePropertyChanged("Pv");

                // Raise the property changed eventPvX.
                RaisePropertyChanged("PvX");
            }
        }

        /// <summary>
        /// Mirrors PvX on the vertical axis, clamping into the parent's MinY..MaxY with the same
        /// early returns.
        /// </summary>
        public double PvY
        {
            get { return _doubleY; }
            set
            {
                var parent = ParentNode as ExtendedRoi;
                parent.RecalculateRoiBounds();

                if (_doubleY == value)
                {
                    return;
                }

                if (value > parent.MaxY)
                {
                    if (_doubleY == parent.MaxY)
                    {
                        return;
                    }

                    Y = (int)Math.Round(parent.MaxY, 0);
                    _doubleY = parent.MaxY;
                }
                else if (value < parent.MinY)
                {
                    if (_doubleY == parent.MinY)
                    {
                        return;
                    }

                    Y = (int)Math.Round(parent.MinY, 0);
                    _doubleY = parent.MinY;
                }
                else
                {
                    Y = (int)Math.Round(value, 0);
                    _doubleY = value;
                }

                parent.RecalculateRoiBounds();

                // Raise the property changed eventPv.
                RaisePropertyChanged("Pv");

                // Raise the property changed eventPvY.
                RaisePropertyChanged("PvY");
            }
        }

        /// <summary>
        /// Reads and writes the stored "x" parameter, which is separate from X/DoubleX; setting it
        /// does not move the working point.
        /// </summary>
        public int SchemaX
        {
            get { return (_params["x"] as IParam<int>).Value; }
            set { (_params["x"] as IParam<int>).Value = value; }
        }

        public int SchemaY
        {
            get { return (_params["y"] as IParam<int>).Value; }
            set { (_params["y"] as IParam<int>).Value = value; }
        }

        protected override String GetXsdTypeName()
        {
            return "locationType";
        }

        protected override String GetElementName()
        {
            return ELEMENT_NAME;
        }

        /// <summary>
        /// DoubleX is set before X because DoubleX returns early when the parameter equals the
        /// initial 0. The explicit X assignment after it makes sure X is copied in every case.
        /// </summary>
        public ExtendedLocation(String name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {
            DoubleX = (_params["x"] as Param<int>).Value;
            X = (_params["x"] as Param<int>).Value;
            DoubleY = (_params["y"] as Param<int>).Value;
            Y = (_params["y"] as Param<int>).Value;
        }

        public ExtendedLocation(IExtendedXmlDocument doc, XmlSchema schema)
            : this(ELEMENT_NAME, doc, schema)
        {
        }

        /// <summary>
        /// Uses the integer X/Y, so any fractional part of DoubleX/DoubleY is dropped.
        /// </summary>
        public static explicit operator Point(ExtendedLocation location)
        {
            return new Point(location.X, location.Y);
        }

        /// <summary>
        /// Re-copies the parsed parameters. X/Y are always set; DoubleX/DoubleY skip their work,
        /// including the parent bounds refresh, when the value is unchanged.
        /// </summary>
        protected override void PostParse()
        {
            X = (_params["x"] as Param<int>).Value;
            Y = (_params["y"] as Param<int>).Value;
            DoubleX = (_params["x"] as Param<int>).Value;
            DoubleY = (_params["y"] as Param<int>).Value;
        }

        /// <summary>
        /// Accepts null as invalid, and otherwise only the listed point element names or
        /// "location".
        /// </summary>
        protected override bool ValidateInputXml(XmlElement extendedLocationElement)
        {
            if (extendedLocationElement == null || (extendedLocationElement.LocalName != "polygonpoints"
                && extendedLocationElement.LocalName != "center"
                && extendedLocationElement.LocalName != "topleft"
                && extendedLocationElement.LocalName != "topright"
                && extendedLocationElement.LocalName != "bottomleft"
                && extendedLocationElement.LocalName != "bottomright"
                && extendedLocationElement.LocalName != "expectedposition"
                && extendedLocationElement.LocalName != ELEMENT_NAME))
            {
                return false;
            }

            return true;
        }
    }
}
