/*
 * Keeps the list of known users and the one currently logged in, and decides which user may switch
 * to another user or change another user's password settings. At construction the list is read
 * from an XML file in a Users subfolder of the given folder, or built from three default users
 * when that file is absent. The whole list is written back only after a password or its enabled
 * flag changes. Rights come from a fixed ranking of user types, with InstallerExpert above
 * InstallerBasic above Monitor, applied by one private comparison. Public methods and properties
 * lock this instance, and CurrentUserChanged handlers run while that lock is held.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ApplicationDiagnostics;
using BaseInterfaces;
using System.IO;
using System.Xml;
using BaseInterfaces.Enums;
using Common.Enums;
using DomainObjects.Devices;
using System.Security.Cryptography;
using Utilities;

namespace Managers
{
    #region UserManager

    /// <summary>
    /// Class used for user management.
    /// </summary>
    public class UserManager
    {
        #region Private fields

        //Path to password file.
        private const string USERS_FOLDER_NAME = "Users";
        private const string PASSWORDS_FILE_NAME = "users";

        //Passwords file tags.
        private const string USERS_TAG = "users";
        /// <summary>
        /// The file layout is a users root holding one user element per user, each with exactly one
        /// username, password and passwordenabled child.
        /// </summary>
        private const string USER_TAG = "user";
        private const string USERNAME_TAG = "username";
        private const string PASSWORD_TAG = "password";
        private const string PASSWORD_ENABLED_TAG = "passwordenabled";

        private Diagnostics _diagnostics;
        /// <summary>
        /// Starts null, so until a successful ChangeCurrentUser every check that needs a current
        /// user returns false.
        /// </summary>
        private IUser _currentUser;
        private string _userPasswordsParentFolder;
        /// <summary>
        /// Never null after construction, because loading falls back to an empty list.
        /// </summary>
        private IList<IUser> _availableUsers;

        #endregion

        #region Events

        /// <summary>
        /// Delegates for users changed.
        /// </summary>
        #region Current User
        public event Action<IUser> CurrentUserChanged;
        #endregion

        #endregion

        #region Constructors

        /// <summary>
        /// Loading runs here, so an unreadable file shows up as an empty user list rather than as
        /// an exception.
        /// </summary>
        internal UserManager(string userPasswordsParentFolder, Diagnostics diagnostics)
        {
            _diagnostics = diagnostics;
            _userPasswordsParentFolder = userPasswordsParentFolder;

            loadAvailableUsers();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Current active user.
        /// </summary>
        public IUser CurrentUser
        {
            get
            {
                lock (this)
                {
                    return _currentUser;
                }
            }
            private set
            {
                lock (this)
                {
                    _currentUser = value;
                    // Raised on every set, even when the same user is set again. Handlers run
                    // under the lock, so a handler that waits on a thread needing this lock would
                    // deadlock.
                    CurrentUserChanged.InvokeSyncOnInvocationList(value);
                }
            }
        }

        /// <summary>
        /// List of available users.
        /// </summary>
        public IList<IUser> AvailableUsers
        {
            get
            {
                lock (this)
                {
                    // Returns the stored list itself, so in-memory password changes on its User
                    // objects are visible through it.
                    return _availableUsers;
                }
            }
            private set
            {
                lock (this)
                {
                    _availableUsers = value;
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Only the password hash is compared and rank is not checked, so any user can be selected
        /// with the right password.
        /// </summary>
        public bool ChangeCurrentUser(IUser user, string password)
        {
            lock (this)
            {
                if (user == null)
                {
                    return false;
                }

                // Both sides are Base64 SHA-1 hashes, so matching is an ordinal string equality of
                // two 28-character strings.
                string givenPassword = getHashBase64(password);
                string userPassword = (user as User).Base64Password;

                if (givenPassword != userPassword)
                {
                    _diagnostics.Logger.log(logLevels.Verbose, "Invalid password");
                    return false;
                }

                CurrentUser = user;
                return true;
            }
        }

        /// <summary>
        /// Applies the same checks as ChangeCurrentUserNoPasswordRequired without changing
        /// anything. For example, a current InstallerExpert asking for Monitor gets true, while a
        /// current Monitor asking for InstallerBasic gets false.
        /// </summary>
        public bool CanChangeCurrentUserNoPasswordRequired(IUser user)
        {
            lock (this)
            {
                if (user == null)
                {
                    return false;
                }

                // Compares references, so selecting the already current user is refused.
                if (user == CurrentUser)
                {
                    return false;
                }

                if (CurrentUser == null)
                {
                    return false;
                }

                return user1StrongerThanUser2(CurrentUser.Type, user.Type);
            }
        }

        public bool ChangeCurrentUserNoPasswordRequired(IUser user)
        {
            lock (this)
            {
                if (user == null)
                {
                    return false;
                }

                if (user == CurrentUser)
                {
                    return false;
                }

                // Switching without a password only goes down the ranking, so the current user
                // must strictly outrank the target.
                if (CurrentUser == null || !user1StrongerThanUser2(CurrentUser.Type, user.Type))
                {
                    _diagnostics.Logger.log(logLevels.Verbose, "No rights to change user without password.");
                    return false;
                }

                CurrentUser = user;
                return true;
            }
        }

        public bool CanChangePasswordForUser(IUser user)
        {
            lock (this)
            {
                if (user == null)
                {
                    return false;
                }

                if (user != CurrentUser)
                {
                    // Another user's password needs a strictly higher rank, while a user may
                    // always change their own.
                    return CurrentUser != null && user1StrongerThanUser2(CurrentUser.Type, user.Type);
                }

                return true;
            }
        }

        public bool ChangePasswordForUser(IUser user, string newPassword)
        {
            lock (this)
            {
                if (user == null)
                {
                    return false;
                }

                if (user != CurrentUser)
                {
                    //Rights must be higher.
                    if (CurrentUser == null || !user1StrongerThanUser2(CurrentUser.Type, user.Type))
                    {
                        _diagnostics.Logger.log(logLevels.Verbose, "No rights to change password.");
                        return false;
                    }
                }

                (user as User).Base64Password = getHashBase64(newPassword);

                // The whole list is rewritten, not only this user. On failure the new hash is
                // already set in memory and the method returns false.
                if (!serializeAvailableUsers(AvailableUsers))
                {
                    _diagnostics.Logger.log(logLevels.Verbose, "Cannot serialize users.");
                    return false;
                }

                return true;
            }
        }

        public bool CanEnableDisablePasswordForUser(IUser user)
        {
            lock (this)
            {
                if (user == null)
                {
                    return false;
                }

                // Uses the same rule as for passwords: the user themselves, or a current user of
                // strictly higher rank.
                return user == CurrentUser || (CurrentUser != null && user1StrongerThanUser2(CurrentUser.Type, user.Type));
            }
        }

        public bool EnableDisablePasswordForUser(IUser user, bool newEnabled)
        {
            lock (this)
            {
                if (user == null)
                {
                    return false;
                }

                if (user != CurrentUser)
                {
                    //Rights must be higher.
                    if (CurrentUser == null || !user1StrongerThanUser2(CurrentUser.Type, user.Type))
                    {
                        _diagnostics.Logger.log(logLevels.Verbose, "No rights to enable or disable password.");
                        return false;
                    }
                }

                (user as User).PasswordEnabled = newEnabled;

                if (!serializeAvailableUsers(AvailableUsers))
                {
                    _diagnostics.Logger.log(logLevels.Verbose, "Cannot serialize users.");
                    return false;
                }

                return true;
            }
        }

        public bool IsPasswordEnabledForUser(IUser user)
        {
            lock (this)
            {
                if (user == null)
                {
                    return false;
                }

                // Reads the in-memory flag, which can differ from the file when the last save
                // failed.
                return (user as User).PasswordEnabled;
            }
        }

        /// <summary>
        /// Unlike the public members, this takes no lock. A task is refused only when its required
        /// type outranks the user. For example, a Monitor user asking for an InstallerBasic task
        /// gets false, while InstallerBasic and InstallerExpert users get true.
        /// </summary>
        internal bool CanExecuteUserTask(IUser user, UserClassTypesEnum taskUserClassType)
        {
            if (user == null)
            {
                return false;
            }

            //Cannot execute task if requred user type is stronger than current user type.
            if (user1StrongerThanUser2(taskUserClassType, user.Type))
            {
                return false;
            }

            return true;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Load available users from password file.
        /// </summary>
        private void loadAvailableUsers()
        {
            IList<IUser> availableUsers = null;

            //Check for password file.
            if (!File.Exists(Path.Combine(_userPasswordsParentFolder, USERS_FOLDER_NAME, PASSWORDS_FILE_NAME)))
            {
                // The defaults are used only when the file is missing.
                availableUsers = getDefaultUsers();
            }
            else
            {
                availableUsers = parseAvailableUsers();
            }

            // Null comes from a failed XML load. An existing but invalid file, or one with no
            // valid entries, leaves an empty list and not the defaults.
            if (availableUsers == null)
            {
                availableUsers = new List<IUser>();
            }

            // A default list is not saved here. The file first appears after the first successful
            // password or flag change.
            AvailableUsers = availableUsers;
        }

        private bool serializeAvailableUsers(IList<IUser> users)
        {
            // The Users folder is created when missing. If creation fails, false is returned
            // without logging.
            string userDirPath = Path.Combine(_userPasswordsParentFolder, USERS_FOLDER_NAME);
            DirectoryInfo userDirInfo = new DirectoryInfo(userDirPath);

            if (!userDirInfo.Exists)
            {
                try
                {
                    userDirInfo.Create();
                }
                catch (Exception)
                {
                    return false;
                }
            }

            string pwdFullPath = Path.Combine(userDirPath, PASSWORDS_FILE_NAME);

            XmlDocument XMLDoc = new XmlDocument();
            XMLDoc.PreserveWhitespace = true;

            XmlElement root = XMLDoc.CreateElement(USERS_TAG);
            XMLDoc.AppendChild(root);

            // Users are written in list order, and the flag is stored as "True" or "False", which
            // bool.TryParse reads back.
            foreach (IUser user in AvailableUsers)
            {
                XmlElement userElement = XMLDoc.CreateElement(USER_TAG);

                XmlElement userName = XMLDoc.CreateElement(USERNAME_TAG);
                XmlElement password = XMLDoc.CreateElement(PASSWORD_TAG);
                XmlElement passwordEnabled = XMLDoc.CreateElement(PASSWORD_ENABLED_TAG);

                userElement.AppendChild(userName);
                userElement.AppendChild(password);
                userElement.AppendChild(passwordEnabled);

                XmlText userContent = XMLDoc.CreateTextNode(user.Username);
                XmlText passwordContent = XMLDoc.CreateTextNode((user as User).Base64Password);
                XmlText passwordEnabledContent = XMLDoc.CreateTextNode((user as User).PasswordEnabled.ToString());

                userName.AppendChild(userContent);
                password.AppendChild(passwordContent);
                passwordEnabled.AppendChild(passwordEnabledContent);

                root.AppendChild(userElement);
            }

            try
            {
                // Overwrites any existing file. With PreserveWhitespace set, Save adds no
                // indentation.
                XMLDoc.Save(pwdFullPath);
            }
            catch (Exception ex)
            {
                _diagnostics.Logger.log(logLevels.Verbose, "Cannot save password file:\n" + ex.ToString());
                return false;
            }

            return true;
        }

        private IList<IUser> parseAvailableUsers()
        {
            string passwordFullPath = Path.Combine(_userPasswordsParentFolder, USERS_FOLDER_NAME, PASSWORDS_FILE_NAME);

            //Check for password file.
            if (!File.Exists(passwordFullPath))
            {
                return null;
            }

            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, external resources such as DTDs or entities referenced by the file
            // are not fetched.
            xmlDoc.XmlResolver = null;
            xmlDoc.PreserveWhitespace = true;

            try
            {
                xmlDoc.Load(passwordFullPath);
            }
            catch (Exception ex)
            {
                _diagnostics.Logger.log(logLevels.Verbose, string.Format("Xml document not valid: " + ex.ToString()));
                return null;
            }

            List<IUser> users = new List<IUser>();

            // The path matches user elements at any depth, not only direct children of the root.
            XmlNodeList userNodes = xmlDoc.SelectNodes("//" + USER_TAG);

            var iter = userNodes.GetEnumerator() as System.Collections.IEnumerator;
            iter.Reset();

            while (iter.MoveNext())
            {
                var currentUser = iter.Current as XmlElement;

                // GetElementsByTagName searches all descendants, so a nested duplicate also counts
                // toward the cardinality check.
                XmlNodeList currentUserName = currentUser.GetElementsByTagName(USERNAME_TAG);

                //Cardinality check.
                if (currentUserName.Count != 1)
                {
                    // An entry failing any check is dropped whole, never kept half filled.
                    _diagnostics.Logger.log(logLevels.Verbose, "Wrong username tag count.");
                    continue;
                }

                string userNameStr = currentUserName.Item(0).InnerText;

                UserClassTypesEnum userType;

                // The username text must parse as a UserClassTypesEnum value, which becomes the
                // user's type. Duplicates are not detected, so two entries of the same type both
                // load.
                if (!Enum.TryParse(userNameStr, out userType))
                {
                    _diagnostics.Logger.log(logLevels.Verbose, "Wrong username tag.");
                    continue;
                }

                IUser parsedUser = new User(userType);

                XmlNodeList currentPassword = currentUser.GetElementsByTagName(PASSWORD_TAG);

                //Cardinality check.
                if (currentPassword.Count != 1)
                {
                    _diagnostics.Logger.log(logLevels.Verbose, "Wrong password tag count.");
                    continue;
                }

                // Taken as stored, not hashed again, so the file must hold the Base64 hash rather
                // than the password.
                string passwordStr = currentPassword.Item(0).InnerText;

                (parsedUser as User).Base64Password = passwordStr;

                XmlNodeList currentPasswordEnable = currentUser.GetElementsByTagName(PASSWORD_ENABLED_TAG);

                //Cardinality check.
                if (currentPasswordEnable.Count != 1)
                {
                    _diagnostics.Logger.log(logLevels.Verbose, "Wrong password enabled tag count.");
                    continue;
                }

                string passwordEnableStr = currentPasswordEnable.Item(0).InnerText;

                bool temp;

                // bool.TryParse ignores letter case, so "true" and "True" both load, and any other
                // text drops the entry.
                if (!bool.TryParse(passwordEnableStr, out temp))
                {
                    _diagnostics.Logger.log(logLevels.Verbose, "Wrong password enabled tag.");
                    continue;
                }

                (parsedUser as User).PasswordEnabled = temp;

                users.Add(parsedUser);
            }

            return users;
        }

        /// <summary>
        /// Builds one user of each ranked type, in the order InstallerBasic, InstallerExpert,
        /// Monitor, which is also the order later saves write them in.
        /// </summary>
        private IList<IUser> getDefaultUsers()
        {
            List<IUser> users = new List<IUser>();

            //Administrator
            User admin = new User(UserClassTypesEnum.InstallerBasic);
            admin.Base64Password = getHashBase64(admin.Username);
            users.Add(admin);

            //Mobile Computer
            User mc = new User(UserClassTypesEnum.InstallerExpert);
            mc.Base64Password = getHashBase64(mc.Username);
            users.Add(mc);

            //Operator
            User op = new User(UserClassTypesEnum.Monitor);
            op.Base64Password = getHashBase64(op.Username);
            users.Add(op);

            return users;
        }

        /// <summary>
        /// Appends a fixed salt, encodes the text as UTF-32 (four bytes per character) and returns
        /// the Base64 of the 20-byte SHA-1 digest, always 28 characters. A null password
        /// concatenates as empty. Changing the salt, encoding or algorithm makes every stored hash
        /// stop matching.
        /// </summary>
        private string getHashBase64(string password)
        {
            string salt = "SALT_PLACEHOLDER";

            SHA1 hash = SHA1.Create();

            byte[] passBytes = Encoding.UTF32.GetBytes(password + salt);

            byte[] hashBytes = hash.ComputeHash(passBytes);

            string hashBase64 = Convert.ToBase64String(hashBytes);

            return hashBase64;
        }

        /// <summary>
        /// User1Type stronger than User2Type.
        /// </summary>
        /// <param name="user1Type"></param>
        /// <param name="user2Type"></param>
        /// <returns></returns>
        private bool user1StrongerThanUser2(UserClassTypesEnum user1Type, UserClassTypesEnum user2Type)
        {
            // The ordering is strict, so equal types never outrank each other. InstallerExpert
            // outranks any other type, InstallerBasic outranks only Monitor, and every other pair
            // gives false. For example, (Monitor, InstallerBasic) and (InstallerBasic,
            // InstallerExpert) are both false.
            if (user1Type == user2Type)
            {
                return false;
            }

            if (user1Type == UserClassTypesEnum.InstallerExpert)
            {
                return true;
            }

            if (user1Type == UserClassTypesEnum.InstallerBasic && user2Type == UserClassTypesEnum.Monitor)
            {
                return true;
            }

            return false;
        }

        #endregion
    }

    #endregion
}
