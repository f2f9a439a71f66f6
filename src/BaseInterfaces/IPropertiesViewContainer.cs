using System;

namespace BaseInterfaces
{
    /// <summary>
    /// A control that shows the properties view of its selected item.
    /// </summary>
    public interface IPropertiesViewContainer
    {
        /// <summary>
        /// Raised when PropertiesView has been replaced.
        /// </summary>
        event EventHandler PropertiesViewChanged;

        IPropertiesViewBase PropertiesView { get; }
    }
}
