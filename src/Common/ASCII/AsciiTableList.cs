/*
 * Builds the 256 Ascii entries once, when the class is first used, in byte order, so that
 * ListAscii[b].Dec equals b and ListAscii[b].Symbol is the text shown for byte b.
 */
using System.Collections.Generic;

namespace Common.ASCII
{
    /// <summary>
    /// The table of all 256 byte values in order: control codes 0-31 and 127 as their tags
    /// (&lt;NUL&gt; ... &lt;US&gt;, &lt;DEL&gt;), space as &lt;SP&gt;, 33-126 as the character,
    /// and 128-255 as &lt;$hex&gt;.
    /// </summary>
    public static class AsciiTableList
    {
        private static readonly string[] ControlNames =
        {
            "NUL", "SOH", "STX", "ETX", "EOT", "ENQ", "ACK", "BEL", "BS", "HT", "LF", "VT", "FF", "CR", "SO", "SI",
            "DLE", "DC1", "DC2", "DC3", "DC4", "NAK", "SYN", "ETB", "CAN", "EM", "SUB", "ESC", "FS", "GS", "RS", "US"
        };

        /// <summary>
        /// Static initializers run in text order, and createList reads ControlNames. Declaring this
        /// field above ControlNames would leave that array null during the call.
        /// </summary>
        private static readonly List<Ascii> _listAscii = createList();

        /// <summary>
        /// Each call returns the same shared list instance.
        /// </summary>
        public static List<Ascii> ListAscii
        {
            get { return _listAscii; }
        }

        private static List<Ascii> createList()
        {
            var list = new List<Ascii>(256);
            for (var dec = 0; dec < 256; dec++)
            {
                string symbol;
                // ControlNames has 32 entries, so this covers 0-31. The later checks only see 32
                // and up. For example, 200 reaches the last branch and becomes "<$C8>".
                if (dec < ControlNames.Length)
                    symbol = "<" + ControlNames[dec] + ">";
                else if (dec == 32)
                    symbol = "<SP>";
                else if (dec == 127)
                    symbol = "<DEL>";
                else if (dec < 127)
                    symbol = ((char)dec).ToString();
                else
                    symbol = string.Format("<${0:X}>", dec);
                list.Add(new Ascii(dec, symbol));
            }
            return list;
        }
    }
}
