/*
 * Holds the pixel width and height of a cropping region and keeps its parent CroppingRegionRoi in
 * step with them. The constructor detaches the base ParamChanged handler from both parameters, so
 * the property setters announce changes instead. Width and Height store a value as given, while
 * PvWidth and PvHeight snap it down to the sensor step and clamp it to the region's limits. Every
 * path that stores a value asks the parent to recalculate its bounds and then raises change
 * notification under both names of that dimension.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using DomainObjects.Base;

namespace DomainObjects.PluginObjects
{
    /// <summary>
    /// Width and Height of a region of interest.
    /// Unit of Width and Height: number of pixels
    /// </summary>
    public class Size : DomainObjectBase, ISizeType, IDisposable
    {
        #region Construction and disposal

        /// <summary>
        /// The width and height params must already be Param&lt;int&gt; values once the base
        /// constructor returns, because the results of these as-casts are dereferenced directly.
        /// Only width gets the empty Size_ValueChanged handler.
        /// </summary>
        public Size(string name, IExtendedXmlDocument doc, XmlSchema schema) : base(name, doc, schema)
        {
            (_params["width"] as Param<int>).ValueChanged -= ParamChanged;
            (_params["height"] as Param<int>).ValueChanged -= ParamChanged;
            (_params["width"] as Param<int>).ValueChanged += Size_ValueChanged;
        }

        public Size(ExtendedXmlDocument name, XmlSchema schema) : this("size", name, schema)
        {
            
        }
        #endregion


        #region event properties
        public event EventHandler ValueChanged;

        #endregion

        #region PV2 Properties

        public int Width
        {
            get { return (_params["width"] as IParam<int>).Value; }
            set
            {
                (_params["width"] as IParam<int>).Value = value;
                // The parent node must be a CroppingRegionRoi; otherwise roi is null and the
                // bounds recalculation throws. Both Width and PvWidth are raised because they read
                // the same param.
                var roi = (this.ParentNode as CroppingRegionRoi);
                roi.RecalculateRoiBounds();
                this.RaisePropertyChanged("Width");
                this.RaisePropertyChanged("PvWidth");

            }
        }

        public int Height
        {
            get { return (_params["height"] as IParam<int>).Value; }
            set
            {
                (_params["height"] as IParam<int>).Value = value;
                var roi = (this.ParentNode as CroppingRegionRoi);
                roi.RecalculateRoiBounds();
                this.RaisePropertyChanged("Height");
                this.RaisePropertyChanged("PvHeight");

            }
        }

        public int PvWidth
        {
            get { return (_params["width"] as IParam<int>).Value; }
            set
            {
                var roi = (this.ParentNode as CroppingRegionRoi);
                // The early exit compares the raw input before snapping, so a request equal to the
                // stored width does nothing and raises no events.
                if ((_params["width"] as IParam<int>).Value == value)
                {
                    return;
                }
                // Rounds down to a multiple of the sensor's width step: with WidthStep 8, 645 % 8
                // is 5, so 640 is used. A WidthStep of zero throws DivideByZeroException.
                var widthStepExtraPixels = value % roi.AcquisitionSensor.WidthStep;
                var actualWidth = value - widthStepExtraPixels;
                // MaxWidth and MinWidth are applied as they are, without snapping; with MaxWidth
                // 600 an input of 645 stores 600. If the width already sits at the limit, the
                // setter returns without recalculating bounds or raising events.
                if (actualWidth > roi.MaxWidth)//if value bigger than possible maximum
                {
                    if ((_params["width"] as IParam<int>).Value == roi.MaxWidth)//if value already maximum possible
                    {
                        return;// nothing to do
                    }
                    (_params["width"] as IParam<int>).Value = roi.MaxWidth; //else we set maximal value
                }
                else if (actualWidth < roi.MinWidth)//if value smaller than possible minimum
                {
                    if ((_params["width"] as IParam<int>).Value == roi.MinWidth)//if value already minimum possible
                    {
                        return;// nothing to do
                    }
                    (_params["width"] as IParam<int>).Value = roi.MinWidth; ;//else we set minimum value
                }
                else
                {
                    (_params["width"] as IParam<int>).Value = actualWidth;//else we set value
                }
                roi.RecalculateRoiBounds();
                this.RaisePropertyChanged("Width");
                this.RaisePropertyChanged("PvWidth");
            }
        }

        public int PvHeight
        {
            get { return (_params["height"] as IParam<int>).Value; }
            set
            {
                var roi = (this.ParentNode as CroppingRegionRoi);
                if ((_params["height"] as IParam<int>).Value == value)
                {
                    return;
                }
                // Snaps the same way as PvWidth, using HeightStep: with HeightStep 4, an input of
                // 483 becomes 480 before it is clamped to MinHeight and MaxHeight.
                var heightStepExtraPixels = value % roi.AcquisitionSensor.HeightStep;
                var actualHeight = value - heightStepExtraPixels;
                if (actualHeight > roi.MaxHeight)//if value bigger than possible maximum
                {
                    if ((_params["height"] as IParam<int>).Value == roi.MaxHeight)//if value already maximum possible
                    {
                        return;// nothing to do
                    }
                    (_params["height"] as IParam<int>).Value = roi.MaxHeight; ;//else we set maximal value
                }
                else if (actualHeight < roi.MinHeight)//if value smaller than possible minimum
                {
                    if ((_params["height"] as IParam<int>).Value == roi.MinHeight)//if value already minimum possible
                    {
                        return;// nothing to do
                    }
                    (_params["height"] as IParam<int>).Value = roi.MinHeight; ;//else we set minimum value
                }
                else
                {
                    (_params["height"] as IParam<int>).Value = actualHeight;//else we set value
                }
                roi.RecalculateRoiBounds();
                this.RaisePropertyChanged("Height");
                this.RaisePropertyChanged("PvHeight");

            }
        }

        public int SchemaWidth { get; set; }
        public int SchemaHeight { get; set; }
        #endregion

        #region Xml parsing

        protected override string GetXsdTypeName()
        {
            return "crSizeType";
        }

        protected override string GetElementName()
        {
            // Yields "size", the same name that the two-argument constructor passes to the base.
            return typeof (Size).Name.ToLower();
        }
        #endregion

        #region some MVVMLight stuff

        private void Size_ValueChanged(object sender, EventArgs e)
        {
        }
        #endregion
        public void Dispose()
        {
            // Unsubscribes from and disposes each value in the base Values; when a value is an
            // IList, each disposable element in it is disposed as well.
            foreach (var v in Values)
            {
                UnsubscribeFromChanges(v);
                if (v is IDisposable)
                    (v as IDisposable).Dispose();
                if (v is System.Collections.IList)
                {
                    foreach (var vv in (v as System.Collections.IList))
                    {
                        if (vv is IDisposable)
                            (vv as IDisposable).Dispose();
                    }
                }
            }
        }
    }
}
