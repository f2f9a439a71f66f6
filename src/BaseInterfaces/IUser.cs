using System;
using BaseInterfaces.Enums;
namespace BaseInterfaces
{
    /// <summary>
    /// This interface act as a simple data class for the current system user.
    /// It's not designed to be instantiated, it must be set always with the most actual value.
    /// Kernel check only type during the loading of the xml xsd configurations.
    /// </summary>
    public interface IUser
    {
        /// <summary>
        /// Type drives what the user may see; Username is informative.
        /// </summary>
        UserClassTypesEnum Type { get; }
        string Username { get; }
    }
}
