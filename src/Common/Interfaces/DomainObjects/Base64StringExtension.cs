using System;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Tells whether a string value holds Base64 text (message field filling patterns and
    /// compared string params may be stored Base64-encoded).
    /// </summary>
    public static class Base64StringExtension
    {
        public static bool IsBase64String(this string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return false;
            }

            try
            {
                Convert.FromBase64String(value);
                return true;
            }
            catch (FormatException)
            {
                return false;
            }
        }
    }
}
