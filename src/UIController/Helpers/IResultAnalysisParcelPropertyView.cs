using BaseInterfaces;

namespace UIController.Helpers
{
    /// <summary>
    /// Properties view of a result analysis parcel.
    /// The main window and the plug-in map this interface to the view type that shows it.
    /// </summary>
    public interface IResultAnalysisParcelPropertyView : IPropertiesViewBase
    {
    }
}
