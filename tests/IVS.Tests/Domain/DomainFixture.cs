using System;
using System.Globalization;
using System.IO;
using System.Xml.Schema;
using ApplicationDiagnostics;
using DomainObjects;
using Localization;
using Managers;
using Utilities;

namespace IVS.Tests.Domain
{
    /// <summary>
    /// The schemas the program embeds and the domain-objects managers built on them, as a device
    /// connection builds them (DomainObjectsManagerFactory over the device's schemas).
    /// </summary>
    internal static class DomainFixture
    {
        private static readonly string LogFolder = Path.Combine(Path.GetTempPath(), "ivs-domain-tests");

        internal static Diagnostics Diagnostics { get; } = new Diagnostics(LogFolder);

        internal static XmlSchema Schema(string name)
        {
            var assembly = typeof(Job).Assembly;
            using (Stream stream = assembly.GetManifestResourceStream(assembly.GetName().Name + ".Resources." + name))
            {
                var copy = new MemoryStream();
                stream.CopyTo(copy);
                return XmlUtilities.GetSchemaFromStream(copy);
            }
        }

        internal static IDomainObjectsManager Manager(string schemaName)
        {
            return Manager(Schema(schemaName));
        }

        internal static IDomainObjectsManager Manager(XmlSchema schema)
        {
            return new DomainObjectsManagerFactory().CreateNewDomainObjectsManager(
                schema, new LanguagesManager(new CultureInfo("en-US")), Diagnostics);
        }
    }
}
