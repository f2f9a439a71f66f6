/*
 * Presents a region of interest held by an IRoiType as a bindable rectangle: the region stores a
 * centre location and a size, and this class turns them into a top-left Left/Top plus
 * Width/Height, writing edits back as centre coordinates. The constructor and the ExtendedRoi
 * setter attach handlers to the region and to its location and size objects, then pull the current
 * geometry, shape and angle into the properties. Changes from the region are forwarded as property
 * notifications, and moves made through a move adorner are reported through ChangedLocation.
 * Dispose detaches the handlers and raises RoiObjectDisposed.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows;
using Common.Enums;
using Common.Interfaces;
using Common.Interfaces.Controls;
using Common.Helpers.SelectableCollection;
using Common.Interfaces.DomainObjects;
using VisionControlLibrary.Controls.ROI.Helpers;
using System.Runtime.Serialization;
using UIController.Helpers;
using System.Windows.Media;

namespace VisionControlLibrary.Controls.VisionTool
{
    [DataContract]
    [KnownType(typeof(ISizeType))]
    [KnownType(typeof(RoiObject))]
    [KnownType(typeof(ILocationType))]
    public class RoiObject : NotifyPropertyChangedBase, IRoiObject, ISelectable, IDisposable
    {
        #region private fields

        /// <summary>
        /// Source of all geometry; Left, Top, Width, Height, ShapeType and PointCollection read and
        /// write it through its string indexer ("location", "size", "currentshape", "angle",
        /// "polygonpoints") rather than keeping copies.
        /// </summary>
        [DataMember]
        private IRoiType _extendedRoi;

        private bool _addToSelectionGroup;

        [DataMember]
        private int _adornersType;

        [DataMember]
        private bool _allowMove;

        [DataMember]
        private bool _allowResize;

        [DataMember]
        private bool _allowRotation;

        [DataMember]
        private double _angle;

        [DataMember]
        private IEnumerable<Shapes> _availableShapeTypes;

        [DataMember]
        private double _innerRadius;

        [DataMember]
        private bool _isExternal;

        [DataMember]
        private bool _isSelected;

        private IToolResultView _toolElement;

        private string _toolTip;

        private bool _isMoveAdorner;

        [DataMember]
        private double _wedgeAngle = 359.999;

        private EnumRoiSides _changedSide;

        #endregion

        #region ctor

        //Конструктор
        public RoiObject(IRoiType extendedRoi)
        {
            _extendedRoi = extendedRoi;
            // Attaches handlers and loads geometry; with a null region it does nothing, as its
            // summary says.
            OnRoiChanged();
        }

        #endregion

        #region events

        public event EventHandler RoiObjectDisposed;

        #endregion

        #region public properties

        /// <summary>
        /// Сама расширенная область.
        /// </summary>
        public IRoiType ExtendedRoi
        {
            get { return _extendedRoi; }
            set
            {
                // Only the location and size handlers are detached from the old region before the
                // new one is attached.
                if (_extendedRoi != null)
                {
                    ((INotifyPropertyChanged)_extendedRoi.Location).PropertyChanged -= LocationPropertyChanged;
                    ((INotifyPropertyChanged)_extendedRoi.Size).PropertyChanged -= LocationPropertyChanged;
                }
                _extendedRoi = value;
                OnRoiChanged();
            }
        }

        /// <summary>
        /// Текст, описывающий объект ROI (размеры и координаты)
        /// </summary>
        public string ToolTip
        {
            get { return _toolTip; }
            set
            {
                if(_toolTip==value) return;
                _toolTip = value;
                RaisePropertyChanged("ToolTip");
            }
        }

        /// <summary>
        /// Область внутри мульти-селекции.
        /// </summary>
        public bool AddToSelectionGroup
        {
            get { return _addToSelectionGroup; }
            set
            {
                if (_addToSelectionGroup == value)
                    return;
                _addToSelectionGroup = value;
                RaisePropertyChanged("AddToSelectionGroup");
            }
        }

        public bool IsRoiInCodeChanged { get; set; }

        [Obsolete("Currently not used.")]
        public double InnerRadius
        {
            get { return _innerRadius; }
            set
            {
                if (_innerRadius == value)
                    return;
                _innerRadius = value;
                RaisePropertyChanged("InnerRadius");
            }
        }

        [Obsolete("Currently not used.")]
        public double WedgeAngle
        {
            get { return _wedgeAngle; }
            set
            {
                if (_wedgeAngle == value)
                    return;
                _wedgeAngle = value;
                RaisePropertyChanged("WedgeAngle");
            }
        }

        /// <summary>
        /// Элемент результатов детектора. Используется для добавления соответствующих Adorners элементу адаптера.
        /// </summary>
        public IToolResultView ToolElement
        {
            get { return _toolElement; }
            set
            {
                if (_toolElement == value)
                    return;
                _toolElement = value;
                RaisePropertyChanged("ToolElement");
            }
        }

        #endregion

        #region event handler

        /// <summary>
        /// Only the "Pv" property of the location or size triggers a refresh, and that refresh also
        /// fires the region's atomic event.
        /// </summary>
        private void LocationPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if(e.PropertyName == "Pv") SetExtendedRoiSizeAndLocation(true);

        }

        #endregion

        #region private methods

        private void SetExtendedRoiSizeAndLocation(bool notifyObjectChanged = false)
        {
            // Resets the side marker so a refresh is not read as a resize from one side.
            ChangedSide = EnumRoiSides.None;
            if (_extendedRoi["location"] != null)
            {
                var location = _extendedRoi["location"] as ILocationType;
                var sizeType = _extendedRoi["size"] as ISizeType;
                // Goes through the Left setter, so a clamped value is written back and moves the
                // centre. Example: centre X 10, width 30 gives 10 - 15 = -5, clamped to 0;
                // setLeft(0) then stores centre X 0 + 15 = 15, pushing the region inside the
                // image.
                Left = (location.DoubleX - (sizeType.Width / 2d)) >= 0 ?
                    location.DoubleX - (sizeType.Width / 2d) : 0;
                Top = (location.DoubleY - (sizeType.Height / 2d)) >= 0 ?
                    location.DoubleY - (sizeType.Height / 2d) : 0;
            }
            if (_extendedRoi["size"] != null)
            {
                var sizeType = _extendedRoi["size"] as ISizeType;
                if (sizeType != null)
                {
                    // Assigning through the setters rounds the values, raises Width and Height and
                    // rebuilds the tooltip.
                    Width = sizeType.Width;
                    Height = sizeType.Height;
                }
            }

            // Only the "Pv" path passes true; the constructor and ExtendedRoi setter refresh
            // without firing the region's event.
            if (notifyObjectChanged)
                NotifyRoiChanged();
        }

        public void NotifyRoiChanged()
        {
            //Для реагирования на события инструментов их необходимо протриггерить.
            _extendedRoi.InvokeAtomicEvent();
        }

        /// <summary>
        /// Does nothing when the region is null, so a RoiObject built with null has no
        /// subscriptions. Reading Left, Top, Width and Height will then throw.
        /// </summary>
        private void OnRoiChanged()
        {
            if (_extendedRoi == null) return;

            // Handlers are attached before the refresh below, so the values written back by the
            // Left and Top setters happen with them already in place.
            _extendedRoi.PropertyChanged += OnExtendedRoiPropertyChanged;
            ((INotifyPropertyChanged)_extendedRoi.Location).PropertyChanged += LocationPropertyChanged;
            ((INotifyPropertyChanged)_extendedRoi.Size).PropertyChanged += LocationPropertyChanged;
            SetExtendedRoiSizeAndLocation();
            // Only rectangles are offered, whatever shape the region reports.
            AvailableShapeTypes = new List<Shapes> { Shapes.Rectangle };
            // The shape is taken only when the parameter is an IParam<int>; otherwise ShapeType
            // falls back to its own getter.
            if (_extendedRoi["currentshape"] is IParam<int>)
                ShapeType = (Shapes)(_extendedRoi["currentshape"] as IParam<int>).Value;
            if (_extendedRoi["angle"] != null)
            {
                // The angle parameter is read as an integer, so Angle only ever holds whole values
                // from here.
                Angle = (_extendedRoi["angle"] as IParam<int>).Value;
            }
        }
        /// <summary>
        /// Событие реагирующее на случай изменения параметров расширения области интереса
        /// </summary>
        private void OnExtendedRoiPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Forwards region changes under this class's property names so bindings on
            // PointCollection, ShapeType, MinWidth and MinHeight re-read the region.
            if (e.PropertyName == "PolygonPoints")
            {
                RaisePropertyChanged("PointCollection");
            }
            if (e.PropertyName == "CurrentShape")
            {
                // Setting ShapeType writes the same value back to the region with its notification
                // flag off and raises ShapeType.
                ShapeType = (Shapes)(_extendedRoi["currentshape"] as IParam<int>).Value;
            }
            if (e.PropertyName == "MinWidth")
            {
                RaisePropertyChanged("MinWidth");
            }
            if (e.PropertyName == "MinHeight")
            {
                RaisePropertyChanged("MinHeight");
            }
        }

        private void setLeft(double value)
        {
            // Negative values are ignored rather than clamped, so dragging past the left edge
            // leaves Left unchanged.
            if (value < 0 || _extendedRoi == null) return;
            var oldValue = (_extendedRoi["location"] as ILocationType).DoubleX;
            
            (_extendedRoi["location"] as ILocationType).DoubleX = value + (_extendedRoi["size"] as ISizeType).Width / 2d;
            
            RaisePropertyChanged("Left");
            UpdateToolTip();
            // The move is reported only when ChangedLocation has listeners, IsRoiInCodeChanged is
            // false and the change comes from a move adorner.
            if (ChangedLocation != null && !IsRoiInCodeChanged && IsMoveAdorner )
            {
                // Old centre minus new centre, truncated toward zero, so a move to the left is
                // positive. Example: centre 100, width 50, new Left 40 gives centre 65 and diff
                // 35; true marks a horizontal move.
                int diff = (int) (oldValue - (_extendedRoi["location"] as ILocationType).DoubleX);
                ChangedLocation(diff, true, Left, Top);
            }
        }
        public bool IsMoveAdorner
        {
            get => _isMoveAdorner;
            set
            {
                // Raises IsMoveAdorner even when the value does not change.
                _isMoveAdorner = value;
                RaisePropertyChanged("IsMoveAdorner");
            }
        }

        private void setTop(double value)
        {
            // Same rule as setLeft on the vertical axis; the centre Y is value plus half the
            // height.
            if (value < 0 || _extendedRoi == null) return;
            var oldValue = (_extendedRoi["location"] as ILocationType).DoubleY;
            (_extendedRoi["location"] as ILocationType).DoubleY = value + (_extendedRoi["size"] as ISizeType).Height / 2d;
            RaisePropertyChanged("Top");
            UpdateToolTip();
            if (ChangedLocation != null && !IsRoiInCodeChanged && IsMoveAdorner)
            {
                int diff = (int)(oldValue - (_extendedRoi["location"] as ILocationType).DoubleY);
                // false marks a vertical move; Left and Top are passed after the new centre is
                // stored.
                ChangedLocation(diff, false, Left, Top);
            }
        }

        private void setCurrentShapeType(Shapes value)
        {
            // The shape parameter is written while the region's param-change notification flag is
            // off, then the flag is turned back on; ShapeType is raised from here instead.
            _extendedRoi.IsEnabledParamChangedNotification = false;
            (_extendedRoi["currentshape"] as IParam<int>).Value = (int)value;
            _extendedRoi.IsEnabledParamChangedNotification = true;
            RaisePropertyChanged("ShapeType");
        }

        private void UpdateToolTip()
        {
            // Produces "Left,Top WidthxHeight" rounded to two decimals, e.g. Left 12.345, Top 4,
            // size 30x20 gives "12.35,4 30x20" (exact output depends on the current culture's
            // number format).
            ToolTip = string.Format("{0},{1} {2}x{3}", Math.Round(Left, 2), Math.Round(Top, 2),
                Math.Round(Width, 2), Math.Round(Height, 2));
        }

        public void Dispose()
        {
            // Removes all three handlers attached by OnRoiChanged, so the region no longer holds
            // this object through them.
            if (_extendedRoi != null)
            {
                _extendedRoi.PropertyChanged -= OnExtendedRoiPropertyChanged;
                ((INotifyPropertyChanged)_extendedRoi.Location).PropertyChanged -= LocationPropertyChanged;
                ((INotifyPropertyChanged)_extendedRoi.Size).PropertyChanged -= LocationPropertyChanged;
            }

            // Raised even when there is no region to detach from.
            if (RoiObjectDisposed != null)
                RoiObjectDisposed(this, EventArgs.Empty);
        }

        #endregion

        #region IRoiObject Members

        /// <summary>
        /// Arguments are the truncated centre shift, true for horizontal and false for vertical,
        /// then Left and Top after the move.
        /// </summary>
        public event Action<int, bool, double, double> ChangedLocation;

        public IEnumerable<Shapes> AvailableShapeTypes
        {
            get { return _availableShapeTypes; }
            set
            {
                // Compared by reference, so a new list with the same shapes still raises
                // AvailableShapeTypes.
                if (_availableShapeTypes == value)
                    return;
                _availableShapeTypes = value;
                RaisePropertyChanged("AvailableShapeTypes");
            }
        }

        public double Angle
        {
            get { return _angle; }
            set
            {
                if (_angle == value)
                    return;
                _angle = value;
                RaisePropertyChanged("Angle");
            }
        }

        public PointCollection PointCollection
        {
            get
            {
                // A new collection is built on every read; a missing parameter or one of another
                // type gives an empty collection.
                PointCollection points = new PointCollection();
                if(_extendedRoi["polygonpoints"] is ILocationType[])
                    foreach (var item in _extendedRoi["polygonpoints"] as ILocationType[])
                    {
                        // Each ILocationType is converted to a WPF Point with Convert.ChangeType.
                        var point = (Point)Convert.ChangeType(item, typeof(Point));
                        points.Add(point);
                    }
                else if (_extendedRoi["polygonpoints"] is System.Collections.ObjectModel.ObservableCollection<ILocationType>)
                    foreach (var item in _extendedRoi["polygonpoints"] as System.Collections.ObjectModel.ObservableCollection<ILocationType>)
                    {
                        var point = (Point)Convert.ChangeType(item, typeof(Point));
                        points.Add(point);
                    }
                return points;
            }
            set
            {
                // Coordinates are truncated to int through the region's GetNewLocation, so 10.9
                // becomes 10.
                var conturPoints = new System.Collections.ObjectModel.ObservableCollection<ILocationType>();
                foreach (var point in value)
                {
                    conturPoints.Add(_extendedRoi.GetNewLocation((int)point.X, (int)point.Y));
                    // The collection is assigned to the region after every added point, so an
                    // empty value leaves the region's points unchanged.
                    _extendedRoi["polygonpoints"] = conturPoints;
                }
            }
        }

        public Shapes ShapeType
        {
            get
            {
                // With no shape parameter the region is treated as a rectangle.
                if (_extendedRoi["currentshape"] == null) return Shapes.Rectangle;
                
                return (Shapes)(_extendedRoi["currentshape"] as IParam<int>).Value;
            }
            set
            {
                 setCurrentShapeType(value);
            }
        }

        public int AdornersType
        {
            get { return _adornersType; }
            set
            {
                if (_adornersType == value)
                    return;
                _adornersType = value;
                RaisePropertyChanged("AdornersType");
            }
        }

        public bool AllowResize
        {
            get { return _allowResize; }
            set
            {
                if (_allowResize == value)
                    return;
                _allowResize = value;
                RaisePropertyChanged("AllowResize");
            }
        }

        public bool AllowMove
        {
            get { return _allowMove; }
            set
            {
                if (_allowMove == value)
                    return;
                _allowMove = value;
                RaisePropertyChanged("AllowMove");
            }
        }

        public bool AllowRotation
        {
            get { return _allowRotation; }
            set
            {
                if (_allowRotation == value)
                    return;
                _allowRotation = value;
                RaisePropertyChanged("AllowRotation");
            }
        }

        public bool IsExternal
        {
            get { return _isExternal; }
            set
            {
                if (_isExternal == value)
                    return;
                _isExternal = value;
                RaisePropertyChanged("IsExternal");
            }
        }

        [Obsolete("Currently not used.")]
        public IRoiObject IntExtRoiObject
        {
            get { return null; }
            set { }
        }

        [DataMember]
        public double Left
        {
            get
            {
                // Not clamped, unlike the setter, so a region whose centre is less than half its
                // width from the edge reads as negative.
                return (_extendedRoi["location"] as ILocationType).DoubleX - (_extendedRoi["size"] as ISizeType).Width / 2d;
            }
            set
            {
                // Writes the centre X, not a stored left edge; see setLeft.
                setLeft(value);
                
            }
        }

        [DataMember]
        public double Top
        {
            get
            {
                return (_extendedRoi["location"] as ILocationType).DoubleY - (_extendedRoi["size"] as ISizeType).Height / 2d;
            }
            set
            {
                setTop(value);
            }
        }

        [DataMember]
        public double Width
        {
            get
            {
                // Every geometry getter casts the indexer result directly, so it throws when the
                // region or the parameter is missing.
                return (_extendedRoi["size"] as ISizeType).Width;
            }
            set
            {
                // Math.Round uses banker's rounding here: 12.5 becomes 12 and 13.5 becomes 14
                // before the size is stored as an integer.
                if (_extendedRoi == null) return;
                (_extendedRoi["size"] as ISizeType).Width = (int)Math.Round(value, 0);
              
                RaisePropertyChanged("Width");
                UpdateToolTip();
            }
        }

        public double MinWidth
        {
            // Read live from the region; bindings learn of changes through the MinWidth
            // notification forwarded in OnExtendedRoiPropertyChanged.
            get { return ExtendedRoi.MinWidth; }
        }

        public double MinHeight
        {
            get { return ExtendedRoi.MinHeight; }
        }

        [DataMember]
        public double Height
        {
            get
            {
                return (_extendedRoi["size"] as ISizeType).Height;
            }
            set
            {
                // Same rounding and null guard as Width; the size keeps the centre fixed, so Top
                // moves by half of any height change.
                if (_extendedRoi == null) return;
                (_extendedRoi["size"] as ISizeType).Height = (int) Math.Round(value, 0);
                RaisePropertyChanged("Height");
                UpdateToolTip();
            }
        }

        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (_isSelected == value)
                    return;
                _isSelected = value;
                RaisePropertyChanged("IsSelected");
                // The argument is true only when the object is both in the multi-selection group
                // and external.
                if (SelectionChanged != null)
                    SelectionChanged(this, new SelectionChangedEventArgs(AddToSelectionGroup && IsExternal));
            }
        }

        public EnumRoiSides ChangedSide
        {
            get => _changedSide;
            set
            {
                // Raises ChangedSide even when the value does not change, so listeners see every
                // reset to None.
                _changedSide = value;
                RaisePropertyChanged("ChangedSide");
            }
        }

        #endregion
    }
}
