using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using Common.Interfaces;

namespace PluginInterface
{
    /// <summary>
    /// The device plug-in, exported through MEF and composed by the modules manager: its property
    /// views, language dictionaries, online help files and deployment schema.
    /// </summary>
    public interface IPluginInterface
    {
        IList<AssemblyName> GetRequiredKernelAssemblies();

        /// <summary>
        /// Returns the view type that implements the properties-view interface, or null.
        /// </summary>
        Type GetDomainObjectPropertyViewType(Type propertiesViewInterfaceType, string family, string model);

        IDictionary<string, MemoryStream> GetOnlineHelpFiles(CultureInfo cultureInfo);

        IList<ILanguageDictionary> GetLanguageDictionaries(CultureInfo cultureInfo);

        SchemaVersion DeploymentSchema { get; }
    }
}
