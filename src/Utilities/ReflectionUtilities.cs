/*
 * Builds a composition container over one assembly's exported parts, fills the imports of the
 * given object from it, and then returns the container's single export of type T.
 */
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition;
using System.Reflection;

namespace Utilities
{
    public static class ReflectionUtilities
    {
        public static T ExtractTypeInstanceFromAssembly<T>(Assembly a, object container)
        {
            var catalog = new AssemblyCatalog(a);
            var aggregateCatalog = new AggregateCatalog
                        {
                            Catalogs = { catalog }
                        };
            var configurationContainer = new CompositionContainer(aggregateCatalog);
            // GetExportedValue throws if the assembly exports no T or more than one.
            AttributedModelServices.ComposeParts(configurationContainer, container);
            return configurationContainer.GetExportedValue<T>();
        }
    }
}
