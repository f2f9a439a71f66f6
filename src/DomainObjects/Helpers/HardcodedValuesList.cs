/*
 * Holds a fixed default string for a message field and a single shared instance of the class.
 */
namespace DomainObjects.Helpers
{
    internal class HardcodedValuesList
    {
        public const string NOREADEVENT_DEFAULT_FIELDSTRING_VALUE_FOR_MESSAGE_FIELD = "GA==";

        #region Instance Variables and Properties

        private static HardcodedValuesList _instance;

        public static HardcodedValuesList Current
        {
            // The instance is created on the first read of Current, and every later read returns
            // that same object.
            get { return _instance ?? (_instance = new HardcodedValuesList()); }
        }

        #endregion
    }
}
