/*
 * Holds an ROI's width and height as working integers, alongside the schema parameters "width" and
 * "height" stored in the document. Width/Height are plain setters: they ignore repeated values and
 * make a parent ExtendedRoi recompute its bounds. PvWidth/PvHeight are editing setters. They
 * refresh the parent's bounds, clamp into MinWidth..MaxWidth or MinHeight..MaxHeight, snap to a
 * multiple of SIZE_STEP, and refresh the bounds again. The constructor and PostParse copy the
 * stored parameters into the working values, and SchemaWidth/SchemaHeight access the parameters
 * directly.
 */
using System;
using System.Runtime.Serialization;
using System.Windows;
using System.Xml.Schema;
using Common.Helpers;

namespace DomainObjects
{
    [DataContract]
    public class ExtendedSize : Base.DomainObjectBase, Common.Interfaces.DomainObjects.ISizeType
    {
        /// <summary>
        /// PvWidth/PvHeight snap every result to a multiple of this step, so edited sizes stay
        /// even.
        /// </summary>
        private const int SIZE_STEP = 2;
        private int _height;

        private int _width;

        /// <summary>
        /// Construct a new SizeType instance.
        /// </summary>
        /// <param name="name">name.</param>
        /// <param name="doc">document.</param>
        /// <param name="schema">schema.</param>
        public ExtendedSize(String name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {
            // The fields start at 0, so a stored value of 0 is skipped by the equality guard
            // without notification.
            Width = (_params["width"] as Param<int>).Value;
            Height = (_params["height"] as Param<int>).Value;
        }

        public event EventHandler ValueChanged;

        /// <summary>
        /// Gets/sets width.
        /// </summary>
        public int Width
        {
            get { return _width; }
            set
            {
                if (_width == value)
                {
                    return;
                }

                _width = value;
                var parent = ParentNode as DomainObjects.ExtendedRoi;
                if (parent != null)
                {
                    parent.RecalculateRoiBounds();
                }

                // Raise the property changed event.
                RaisePropertyChanged("PvWidth");
            }
        }

        /// <summary>
        /// Gets/sets height.
        /// </summary>
        public int Height
        {
            get { return _height; }
            set
            {
                if (_height == value)
                {
                    return;
                }

                _height = value;
                var parent = ParentNode as DomainObjects.ExtendedRoi;
                if (parent != null)
                {
                    parent.RecalculateRoiBounds();
                }

                // Raise the property changed event.
                RaisePropertyChanged("PvHeight");
            }
        }

        /// <summary>
        /// Requires ParentNode to be an ExtendedRoi, because the cast result is used without a
        /// check. Above the maximum, MaxWidth 1201.5 gives 1200.
        /// </summary>
        public int PvWidth
        {
            get { return _width; }
            set
            {
                var parent = ParentNode as DomainObjects.ExtendedRoi;
                parent.RecalculateRoiBounds();

                if (_width == value)
                {
                    return;
                }

                if (value > parent.MaxWidth)
                {
                    double temp = parent.MaxWidth - (parent.MaxWidth % SIZE_STEP);

                    if (_width == temp)
                    {
                        return;
                    }

                    _width = (int)temp;
                }
                else if (value < parent.MinWidth)
                {
                    double temp = parent.MinWidth - (parent.MinWidth % SIZE_STEP);
                    temp = temp < parent.MinWidth ? temp + SIZE_STEP : temp;

                    if (_width == temp)
                    {
                        return;
                    }

                    _width = (int)temp;
                }
                else
                {
                    // In range, the value is floored to even, and raised by one step if that falls
                    // below MinWidth. Example: 77 gives 76. Negative odd values round toward zero.
                    int temp = value - (value % SIZE_STEP);
                    temp = temp < parent.MinWidth ? temp + SIZE_STEP : temp;
                    _width = temp;
                }

                // Recomputed after the write because the ROI's centre limits depend on half the
                // width.
                parent.RecalculateRoiBounds();

                // Raise the property changed event.
                RaisePropertyChanged("Pv");

                // Raise the property changed event.
                RaisePropertyChanged("PvWidth");
            }
        }

        /// <summary>
        /// Mirrors PvWidth on height, using MinHeight/MaxHeight and the same even snapping.
        /// </summary>
        public int PvHeight
        {
            get { return _height; }
            set
            {
                var parent = ParentNode as DomainObjects.ExtendedRoi;
                parent.RecalculateRoiBounds();

                if (_height == value)
                {
                    return;
                }

                if (value > parent.MaxHeight)
                {
                    double temp = parent.MaxHeight - (parent.MaxHeight % SIZE_STEP);

                    if (_height == temp)
                    {
                        return;
                    }

                    _height = (int)temp;
                }
                else if (value < parent.MinHeight)
                {
                    double temp = parent.MinHeight - (parent.MinHeight % SIZE_STEP);
                    temp = temp < parent.MinHeight ? temp + SIZE_STEP : temp;

                    if (_height == temp)
                    {
                        return;
                    }

                    _height = (int)temp;
                }
                else
                {
                    int temp = value - (value % SIZE_STEP);
                    temp = temp < parent.MinHeight ? temp + SIZE_STEP : temp;
                    _height = temp;
                }

                parent.RecalculateRoiBounds();

                // Raise the property changed event.
                RaisePropertyChanged("Pv");

                // Raise the property changed event.
                RaisePropertyChanged("PvHeight");
            }
        }

        /// <summary>
        /// Reads and writes the stored "width" parameter, which is distinct from the working Width;
        /// ExtendedRoi compares the two to tell whether a conversion has happened.
        /// </summary>
        public int SchemaWidth
        {
            get { return (_params["width"] as Common.Interfaces.DomainObjects.IParam<int>).Value; }
            set { (_params["width"] as Common.Interfaces.DomainObjects.IParam<int>).Value = value; }
        }

        public int SchemaHeight
        {
            get { return (_params["height"] as Common.Interfaces.DomainObjects.IParam<int>).Value; }
            set { (_params["height"] as Common.Interfaces.DomainObjects.IParam<int>).Value = value; }
        }

        protected override String GetXsdTypeName()
        {
            return "sizeType";
        }

        protected override String GetElementName()
        {
            return "size";
        }

        /// <summary>
        /// Uses the working integers; the System.Windows.Size constructor throws for a negative
        /// width or height.
        /// </summary>
        public static explicit operator Size(ExtendedSize size)
        {
            return new Size(size.Width, size.Height);
        }

        /// <summary>
        /// Re-copies parsed parameters; unchanged values skip recalculation and notification.
        /// </summary>
        protected override void PostParse()
        {
            Width = (_params["width"] as Param<int>).Value;
            Height = (_params["height"] as Param<int>).Value;
        }
    }
}
