/*
 * Parses, prints and compares schema version strings of the form major.minor.revision, optionally
 * followed by a named sub-schema version. Parse splits on dots and underscores and returns null
 * instead of throwing on bad parts; GetFromXsdSchemaStream finds the version attribute in raw
 * schema text and passes its value to Parse. ToString writes the same layout back, and Equals
 * looks only at the three main numbers.
 */
using System;
using System.IO;

namespace Common.Interfaces
{
    public class SchemaVersion
    {
        #region IVS SCHEMA PROPERTIES
        public int Major { get; set; }
        public int Minor { get; set; }
        public int Revision { get; set; }
        #endregion IVS SCHEMA PROPERTIES
        #region SPECIFIC SCHEMA PROPERTIES
        public string SSName { get; set; }
        public int SSMajor { get; set; }
        public int SSMinor { get; set; }
        public int SSRevision { get; set; }
        #endregion SPECIFIC SCHEMA PROPERTIES
        /// <summary>
        /// Set by Parse when sub-schema parts exist; ToString uses it to choose the output layout.
        /// </summary>
        public bool IsSSSchema { get; set; }

        public static SchemaVersion Parse(string s)
        {
            // Both separators split, so "1.2.3_AB_4.5.6" yields seven parts: 1, 2, 3, AB, 4, 5, 6.
            string[] versionParts = s.Split(new char[] { '.', '_' });
            try
            {
                SchemaVersion ret = new SchemaVersion();
                ret.Major = int.Parse(versionParts[0]);
                ret.Minor = int.Parse(versionParts[1]);
                ret.Revision = int.Parse(versionParts[2]);
                // Any fourth part selects the sub-schema form, which then reads parts up to index
                // 6; with five or six parts the indexing throws and the catch returns null.
                if (versionParts.Length > 3)
                {
                    ret.IsSSSchema = true;
                    ret.SSName = versionParts[3];
                    ret.SSMajor = int.Parse(versionParts[4]);
                    ret.SSMinor = int.Parse(versionParts[5]);
                    ret.SSRevision = int.Parse(versionParts[6]);
                }
                else
                {
                    // Plain versions get an empty name and zero sub-numbers, so Parse never leaves
                    // SSName null.
                    ret.IsSSSchema = false;
                    ret.SSName = "";
                    ret.SSMajor = 0;
                    ret.SSMinor = 0;
                    ret.SSRevision = 0;
                }

                return ret;
            }
            catch (Exception)
            {
                // A non-numeric part or too few parts ends here as null rather than an exception.
                return null;
            }
        }

        public static SchemaVersion GetFromXsdSchemaStream(Stream schemaStream)
        {
            // Reads everything from the stream's current position; the reader is not disposed, so
            // the stream is not closed here.
            StreamReader sr = new StreamReader(schemaStream);
            string rifString = sr.ReadToEnd();
            string findString = "version=";
            // The search starts just past the first "version=" match, so the second occurrence is
            // used; with only one occurrence the result is -1 and null is returned.
            int startId = rifString.IndexOf(findString, rifString.IndexOf(findString) + 1);
            if (startId < 0)
            {
                return null;
            }

            // Points at the character right after '=', expected to be the opening quote.
            int valueStartId = startId + findString.Length;
            if (valueStartId < 0)
            {
                return null;
            }

            // Finds the closing quote, searching after the opening one.
            int valueEndId = rifString.IndexOf("\"", valueStartId + 1);
            if (valueEndId <= valueStartId)
            {
                return null;
            }

            // Takes the text between the quotes: for version="1.2.3" this gives 1.2.3.
            string versionString = rifString.Substring(valueStartId + 1, valueEndId - valueStartId - 1);

            return Parse(versionString);
        }

        public override string ToString()
        {
            if (IsSSSchema)
            {
                // Sub-schema layout puts underscores around the name, e.g. 1.2.3_AB_4.5.6, which
                // Parse reads back to the same values.
                return Major.ToString() + "." + Minor.ToString() + "." + Revision.ToString() + "_" + SSName.ToString() + "_" + SSMajor.ToString() + "." + SSMinor.ToString() + "." + SSRevision.ToString();
            }
            else
            {
                return Major.ToString() + "." + Minor.ToString() + "." + Revision.ToString();
            }
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(Object obj)
        {
            // Sub-schema name and numbers are ignored, so 1.2.3 equals 1.2.3_AB_4.5.6.
            if (!(obj is SchemaVersion) ||
                (obj as SchemaVersion).Major != Major ||
                (obj as SchemaVersion).Minor != Minor ||
                (obj as SchemaVersion).Revision != Revision)
            {
                return false;
            }

            return true;
        }
    }
}
