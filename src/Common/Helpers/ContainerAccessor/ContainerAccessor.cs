/*
 * Holds one process-wide service locator and exposes its registration and resolution calls, so
 * callers register interface-to-type mappings or ready instances first and resolve them
 * afterwards. Each resolve overload forwards its constructor arguments unchanged to the locator.
 * The two helper methods let code that only has a runtime Type call the generic resolvers through
 * reflection.
 */
using System;
using System.Reflection;
using System.Xml.Schema;
using Managers.InstanceManaging;

namespace Common.Helpers.ContainerAccessor
{
    public class ContainerAccessor
    {
        #region Instance Property

        private static ContainerAccessor _instance;

        public static ContainerAccessor Current
        {
            // The instance is created on first access, and every later caller shares it and its
            // one locator.
            get { return _instance ?? (_instance = new ContainerAccessor()); }
        }

        #endregion

        #region Fields

        private readonly ServiceLocator _serviceLocator = new ServiceLocator();

        #endregion

        #region Methods

        public TInterface ResolveExternalType<TInterface>(XmlSchema schema)
        {
            return _serviceLocator.ResolveType<TInterface>(schema);
        }

        public TInterface ResolveExternalType<TInterface>(IExtendedXmlDocument doc, XmlSchema schema)
        {
            return _serviceLocator.ResolveType<TInterface>(doc, schema);
        }
        public TInterface ResolveExternalType<TInterface>(String name, IExtendedXmlDocument doc, XmlSchema schema)
        {
            return _serviceLocator.ResolveType<TInterface>(name, doc, schema);
        }

        /// <summary>
        /// With the default of true, registering again replaces the current mapping for the
        /// interface.
        /// </summary>
        public void RegisterType(Type interfaceType, Type implementingType, bool registerIfAlreadyRegistered = true)
        {
            _serviceLocator.RegisterType(interfaceType, implementingType, registerIfAlreadyRegistered);
        }
 
        /// <summary>
        /// The instance is keyed by the compile-time type argument, not by the runtime type of the
        /// object.
        /// </summary>
        public void RegisterInstance<TInterface>(TInterface instance)
        {
            _serviceLocator.RegisterInstance(instance);
        }

        public TInterface ResolveExternalTypeWithParameters<TInterface>(String name, IExtendedXmlDocument doc, XmlSchema schema)
        {
          return _serviceLocator.ResolveType<TInterface>(name, doc, schema);
        }

        public object ResolveExternalTypeHelper(Type itemType)
        {
            // The overload is selected by its parameter types because three overloads
            // are named ResolveExternalType.
            MethodInfo method=typeof (ContainerAccessor).GetMethod("ResolveExternalType", new[] { typeof(XmlSchema) }).MakeGenericMethod(itemType);
            // A registered implementing type is constructed with one null schema argument, while a
            // registered instance is returned as it is.
            return method.Invoke(this, new object[] { null });
        }

        public object ResolveExternalTypeHelper(Type itemType, String name, IExtendedXmlDocument doc, XmlSchema schema)
        {
            // The lookup by name alone works only while this method has exactly one overload,
            // because another overload would make GetMethod throw AmbiguousMatchException.
            var method = typeof(ContainerAccessor).GetMethod("ResolveExternalTypeWithParameters").MakeGenericMethod(itemType);
            return method.Invoke(this, new object[] { name, doc, schema });
        }
        #endregion
    }
}
