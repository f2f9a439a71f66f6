/*
 * Maps an XSD item type name to the .NET interface type that represents it. Names containing the
 * enum or param-set markers are matched first, by substring. Known primitive parameter names are
 * then matched exactly through a lookup table. Any other name is turned into an assembly-qualified
 * interface name and resolved by reflection. ToUpperFirstLetter supplies the capitalisation that
 * this last step needs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Interfaces.DomainObjects;

namespace Common.Helpers
{
    public static class TypeHelper
    {
       private const string ENUM_STRING = "paramEnum";
        private const string PARAM_SET_STRING = "paramSet";

        private const string INTERFACE_SYMBOL = "I";
        private const string NAMESPACE = "Common.Interfaces.DomainObjects";
        // The domain-object interfaces are built into the same assembly as these helpers.
        private static readonly string ASSEMBLY = typeof(IParamSet).Assembly.GetName().Name;
        private const char NAMASPACE_SPLITTING_CHAR = '.';

        /// <summary>
        /// Several XSD names share one interface: "paramInt_s32" and "paramInt_u32" both map to
        /// IParam&lt;int&gt;, and "paramBinary" maps to IParam&lt;string&gt; just as "paramString"
        /// does.
        /// </summary>
        private static Dictionary<string, System.Type> _typesDictionary = new Dictionary<string, System.Type>
                                                                              {
                                                                                  {"paramInt_s32", typeof(IParam<int>)},
                                                                                  {"paramInt_u32", typeof(IParam<int>)},
                                                                                  {"paramDecimal", typeof(IParam<double>)},
                                                                                  {"paramDouble", typeof(IParam<double>)},
                                                                                  {"paramBoolean", typeof(IParam<bool>)},
                                                                                  {"paramString", typeof(IParam<string>)},
                                                                                  {"paramBinary", typeof(IParam<string>)}
                                                                              };

        /// <summary>
        /// The order of checks matters, because the substring tests run before the exact lookup:
        /// any name containing "paramEnum" yields IParam&lt;int&gt;, and any name containing
        /// "paramSet" yields IParamSet. A null name throws at the first Contains call.
        /// </summary>
        public static System.Type GetItemType(string itemTypeXsdName)
        {
            if (itemTypeXsdName.Contains(ENUM_STRING))
            {
                return typeof(IParam<int>);
            }
            if (itemTypeXsdName.Contains(PARAM_SET_STRING))
            {
                return typeof(IParamSet);
            }

            if (_typesDictionary.Keys.Any(s => s == itemTypeXsdName))
            {
                return _typesDictionary[itemTypeXsdName];
            }

            // For example, "ledGroupType" becomes
            // "Common.Interfaces.DomainObjects.ILedGroupType,<assembly name>". Type.GetType
            // returns null when no such type exists, so callers receive null for unknown names.
            var typeFullName = string.Format("{0}.{1}{2},{3}", NAMESPACE,
                                                               INTERFACE_SYMBOL, ToUpperFirstLetter(itemTypeXsdName),
                                                               ASSEMBLY);

            return System.Type.GetType(typeFullName);
        }

        /// <summary>
        /// Null or empty input returns an empty string. Otherwise only the first character is
        /// changed, using culture-sensitive char.ToUpper, so "ledGroupType" becomes "LedGroupType"
        /// and an already capitalised string comes back unchanged.
        /// </summary>
        public static string ToUpperFirstLetter(string source)
        {
            if (string.IsNullOrEmpty(source))
                return string.Empty;
            // convert to char array of the string
            char[] letters = source.ToCharArray();
            // upper case the first char
            letters[0] = char.ToUpper(letters[0]);
            // return the array made of the new char array
            return new string(letters);
        }
    }
}
