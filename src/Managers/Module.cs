/*
 * Holds a plugin interface filled by a MEF Import attribute, together with an application domain
 * and an assembly.
 */
using System;
using System.ComponentModel.Composition;
using System.Reflection;
using PluginInterface;

namespace Managers
{
    class Module
    {
        [Import(typeof(IPluginInterface))] public IPluginInterface PluginInterface { get; set; }
        public AppDomain PluginApplicationDomain { get; set; }
        public Assembly PluginAssembly { get; set; }
    }
}
