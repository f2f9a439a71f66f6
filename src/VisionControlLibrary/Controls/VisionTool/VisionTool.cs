using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Common.Helpers.SelectableCollection;
using Common.Interfaces.Controls;
using Common.Interfaces.DomainObjects;
using DomainObjects.Base;

namespace VisionControlLibrary.Controls.VisionTool
{
    /// <summary>
    /// A tool of the job as the image view shows it: its search region (SearchRoi, a RoiObject
    /// over the tool's searching ROI) drawn over the image, its place in the tool tree and the
    /// selection shared with the job tree. Editable tools can be moved, resized and rotated;
    /// moving a tool moves its children by the same amount.
    /// </summary>
    public class VisionTool : CopyPaste, IVisionTool
    {
        private IImageProcessingToolType _imageProcessingTool;
        private IVisionTool _parent;
        private IRoiObject _searchRoi;
        private bool _isSelected;
        private bool _isEditable;
        private bool _isMonitorView;

        public VisionTool(IImageProcessingToolType ipt)
        {
            Children = new ObservableCollection<IVisionTool>();
            ImageProcessingTool = ipt;
        }

        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        public IRoi CroppingRegionRoi { get; set; }

        /// <summary>
        /// Setting the tool builds its SearchRoi from the tool's searching ROI (none without one).
        /// </summary>
        public IImageProcessingToolType ImageProcessingTool
        {
            get { return _imageProcessingTool; }
            set
            {
                _imageProcessingTool = value;
                SearchRoi = IptRoi != null ? new RoiObject(IptRoi) : null;
                RaisePropertyChanged("ImageProcessingTool");
            }
        }

        /// <summary>
        /// Moves the tool from the Children of its old parent to those of the new one.
        /// </summary>
        public IVisionTool Parent
        {
            get { return _parent; }
            set
            {
                if (_parent == value)
                {
                    return;
                }
                if (_parent != null)
                {
                    _parent.Children.Remove(this);
                }
                _parent = value;
                if (_parent != null && !_parent.Children.Contains(this))
                {
                    _parent.Children.Add(this);
                }
                RaisePropertyChanged("Parent");
            }
        }

        public ObservableCollection<IVisionTool> Children { get; set; }

        /// <summary>
        /// An editable tool's region can be moved, resized and rotated on the image.
        /// </summary>
        public bool IsEditable
        {
            get { return _isEditable; }
            set
            {
                _isEditable = value;
                if (_searchRoi != null)
                {
                    _searchRoi.AllowMove = value;
                    _searchRoi.AllowResize = value;
                    _searchRoi.AllowRotation = value;
                }
                RaisePropertyChanged("IsEditable");
            }
        }

        public bool IsHelperTool { get; set; }

        public ICommand IptCommand { get; set; }

        public object IptCommandParameter { get; set; }

        public ICommand IptSecondButtonCommand { get; set; }

        public bool IsMonitorView
        {
            get { return _isMonitorView; }
            set
            {
                _isMonitorView = value;
                RaisePropertyChanged("IsMonitorView");
            }
        }

        /// <summary>
        /// The drawn region; its moves by the user reach OnChangedLocationTool.
        /// </summary>
        public IRoiObject SearchRoi
        {
            get { return _searchRoi; }
            set
            {
                if (_searchRoi != null)
                {
                    _searchRoi.ChangedLocation -= OnChangedLocationTool;
                }
                _searchRoi = value;
                if (_searchRoi != null)
                {
                    _searchRoi.ChangedLocation += OnChangedLocationTool;
                }
                RaisePropertyChanged("SearchRoi");
            }
        }

        /// <summary>
        /// The searching ROI of the tool's setup parameters; null when the tool has none.
        /// </summary>
        public IRoiType IptRoi
        {
            get
            {
                var setupParameters = _imageProcessingTool != null && _imageProcessingTool.SetupParameters != null
                    ? _imageProcessingTool.SetupParameters.Item as ISetupParameter
                    : null;
                return setupParameters != null ? setupParameters.SearchingRoi : null;
            }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (_isSelected == value)
                {
                    return;
                }
                _isSelected = value;
                RaisePropertyChanged("IsSelected");
                var handler = SelectionChanged;
                if (handler != null)
                {
                    handler(this, new SelectionChangedEventArgs());
                }
            }
        }

        public IVisionTool CreateNewInstance(IImageProcessingToolType ipt)
        {
            return new VisionTool(ipt);
        }

        /// <summary>
        /// The region moved by offset (old centre minus new centre) along x (isLeft) or y: the
        /// children's regions follow, and theirs in turn.
        /// </summary>
        public void OnChangedLocationTool(int offset, bool isLeft, double left, double top)
        {
            foreach (var child in Children)
            {
                if (child.SearchRoi == null)
                {
                    continue;
                }
                child.SearchRoi.IsRoiInCodeChanged = true;
                if (isLeft)
                {
                    child.SearchRoi.Left -= offset;
                }
                else
                {
                    child.SearchRoi.Top -= offset;
                }
                child.SearchRoi.IsRoiInCodeChanged = false;
                child.OnChangedLocationTool(offset, isLeft, child.SearchRoi.Left, child.SearchRoi.Top);
            }
        }

        public void Dispose()
        {
            Parent = null;
            if (_searchRoi != null)
            {
                var searchRoi = _searchRoi;
                SearchRoi = null;
                searchRoi.Dispose();
            }
        }
    }
}
