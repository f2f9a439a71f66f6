using System;
using System.Globalization;
using System.IO;
using System.Xml.Schema;
using ApplicationDiagnostics;
using BaseInterfaces;
using BaseInterfaces.CrossConditionRules;
using DomainObjects;
using Localization;
using Managers;
using Utilities;
using Xunit;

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

        /// <summary>
        /// A job parsed with the shipped job schema, its cross-condition rules subscribed as
        /// SynchronizationManager subscribes a job.
        /// </summary>
        internal static IJobBase JobWithRules(byte[] xml)
        {
            IJobBase job = Manager("JobSchema.xsd").GetJobInstance();
            Assert.True(job.Parse(new MemoryStream(xml)));
            var users = new UserManager(LogFolder, Diagnostics);
            IRulesExecutionInfo info;
            Assert.True(new global::UIController.GeneralRulesManagerFactory(Diagnostics, users)
                .CreateNewGeneralRulesManager(null, null).SubscribeRootDomainObject((Job)job, out info));
            return job;
        }
    }
}
