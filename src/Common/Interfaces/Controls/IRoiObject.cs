/*
 * Describes a selectable, disposable shape that reports property changes. It carries geometry
 * (position, size, angle, points), flags for which edits are allowed, a link to its result view
 * and a ChangedLocation event. Being ISelectable, it can be held in a SelectableCollection.
 */
using System;
using System.Windows.Media;
using Common.Helpers.SelectableCollection;
using Common.Interfaces.DomainObjects;
using System.ComponentModel;

namespace Common.Interfaces.Controls
{
    public interface IRoiObject: ISelectable, INotifyPropertyChanged, IDisposable
    {
        bool IsRoiInCodeChanged { get; set; }
        double Angle { get; set; }
        PointCollection PointCollection { get; set; }
        double Left { get; set; }
        double Top { get; set; }
        bool AllowResize { get; set; }
        bool AllowMove { get; set; }
        bool AllowRotation { get; set; }
        bool IsExternal { get; set; }
        IRoiObject IntExtRoiObject { get; set; }
        /// <summary>
        /// Width for Line = Length
        /// </summary>
        double Width { get; set; }
        /// <summary>
        /// Height for Line = Thickness
        /// </summary>
        double Height { get; set; }
        int AdornersType { get; set; }
        IToolResultView ToolElement { get; set; }
        void NotifyRoiChanged();
        /// <summary>
        /// Its parameter list matches IVisionTool.OnChangedLocationTool (offset, isLeft, left,
        /// top), so that method can be attached as a handler.
        /// </summary>
        event Action<int, bool, double, double> ChangedLocation;
        IRoiType ExtendedRoi { get; set; }
    }
}
