namespace BaseInterfaces
{
    /// <summary>
    /// Casts usable in a chain of member accesses.
    /// </summary>
    public static class ObjectExtensions
    {
        /// <summary>
        /// The object as T, or null when it is not a T.
        /// </summary>
        public static T As<T>(this object o) where T : class
        {
            return o as T;
        }
    }
}
