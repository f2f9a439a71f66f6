/*
 * Checks loading an XML schema from a stream and validating documents against it, with null and
 * malformed input. The Stream helper leaves each stream at its end, so passing tests show the
 * calls read from the start whatever the position.
 */
using System.IO;
using System.Text;
using System.Xml.Schema;
using Utilities;
using Xunit;

namespace IVS.Tests.Foundation
{
    /// <summary>
    /// Schema loading and validation, as used on every job, results and settings stream.
    /// </summary>
    public class XmlUtilitiesTests
    {
        /// <summary>
        /// A job element holding exactly one exposure element of type int.
        /// </summary>
        private const string Schema =
            "<xs:schema xmlns:xs='http://www.w3.org/2001/XMLSchema'>" +
            "<xs:element name='job'><xs:complexType><xs:sequence>" +
            "<xs:element name='exposure' type='xs:int' />" +
            "</xs:sequence></xs:complexType></xs:element></xs:schema>";

        private static MemoryStream Stream(string text)
        {
            var stream = new MemoryStream(Encoding.UTF8.GetBytes(text));
            stream.Position = stream.Length;
            return stream;
        }

        [Fact]
        public void IsStreamValid_AcceptsOnlyDocumentsThatFollowTheSchema()
        {
            XmlSchema schema = XmlUtilities.GetSchemaFromStream(Stream(Schema));

            Assert.NotNull(schema);
            Assert.True(XmlUtilities.IsStreamValid(Stream("<job><exposure>120</exposure></job>"), schema));
            // "fast" is not an int, and the next document is never closed, so both must fail; a
            // null schema gives false instead of throwing.
            Assert.False(XmlUtilities.IsStreamValid(Stream("<job><exposure>fast</exposure></job>"), schema));
            Assert.False(XmlUtilities.IsStreamValid(Stream("<job><exposure>120</exposure>"), schema));
            Assert.False(XmlUtilities.IsStreamValid(Stream("<job><exposure>120</exposure></job>"), null));
        }

        [Fact]
        public void GetSchemaFromStream_GivesNullForNoStreamOrAStreamThatIsNoSchema()
        {
            Assert.Null(XmlUtilities.GetSchemaFromStream(null));
            // An unfinished schema document gives null instead of an exception.
            Assert.Null(XmlUtilities.GetSchemaFromStream(Stream("<xs:schema xmlns:xs='http://www.w3.org/2001/XMLSchema'><xs:element")));
        }
    }
}
