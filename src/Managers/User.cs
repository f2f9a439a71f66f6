/*
 * Holds one built-in user per class type; that type gives the user name.
 */
using System;
using System.Security.Permissions;
using Common.Interfaces.Device;
using BaseInterfaces;
using BaseInterfaces.Enums;
using ApplicationDiagnostics;
using System.Security.Principal;
using System.Windows;

namespace Managers
{
    internal class User : IUser
    {
        internal User(UserClassTypesEnum type)
        {
            Type = type;
            // The password starts as the type name, the same text Username returns, and is enabled
            // from construction.
            Base64Password = type.ToString();
            PasswordEnabled = true;
        }

        public UserClassTypesEnum Type { get; private set; }
        public string Username { get { return Type.ToString(); } }

        internal string Base64Password { get; set; }
        internal bool PasswordEnabled { get; set; }
    }
}
