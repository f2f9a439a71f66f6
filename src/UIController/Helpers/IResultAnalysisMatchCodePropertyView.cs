using BaseInterfaces;

namespace UIController.Helpers
{
    /// <summary>
    /// Properties view of a result analysis match code.
    /// The main window and the plug-in map this interface to the view type that shows it.
    /// </summary>
    public interface IResultAnalysisMatchCodePropertyView : IPropertiesViewBase
    {
    }
}
