using System.Xml.Schema;
using ApplicationDiagnostics;

namespace Managers
{
    /// <summary>
    /// Builds the DomainObjectsManager of one schema, for each schema the device serves.
    /// </summary>
    public class DomainObjectsManagerFactory : IDomainObjectsManagerFactory
    {
        public IDomainObjectsManager CreateNewDomainObjectsManager(XmlSchema schema, LanguagesManager languagesManager, Diagnostics diagnostics)
        {
            return new DomainObjectsManager(diagnostics, languagesManager, schema);
        }
    }
}
