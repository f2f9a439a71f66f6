/*
 * Reads an XML schema from a stream, and checks a stream against such a schema. Each method
 * rewinds its stream first and reports failure as null or false rather than throwing.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Schema;

namespace Utilities
{
    public static class XmlUtilities
    {

        public static XmlSchema GetSchemaFromStream(Stream s)
        {
            if (s == null)
            {
                return null;
            }
            s.Seek(0, SeekOrigin.Begin);
            s.Position = 0;

            var reader = new XmlTextReader(s, new NameTable());
            if (reader != null)
            {
                // A null resolver stops the reader from loading any external entities or
                // referenced documents.
                reader.XmlResolver = null;
                try
                {
                    // The empty callback ignores schema validation messages, but a parse failure
                    // still lands in the catch and returns null.
                    var schema = XmlSchema.Read(reader, validationCallbackOne);
                    reader.Close();
                    return schema;
                }
                catch (Exception)
                {
                    return null;
                }
            }
            return null;
        }

        private static void validationCallbackOne(object sender, ValidationEventArgs args)
        {
        }

        public static bool IsStreamValid(MemoryStream stream, XmlSchema compliantSchema)
        {
            stream.Position = 0;
            var settings = new XmlReaderSettings { ValidationType = ValidationType.Schema };
            try
            {
                settings.Schemas.Add(compliantSchema);

                var reader = XmlReader.Create(stream, settings);
                while (reader.Read()) ;
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
    }
}
