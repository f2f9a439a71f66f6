/*
 * Maps interface types either to an implementing type or to a ready instance. Resolving a mapped
 * type builds a new object with Activator, using the constructor arguments each generic overload
 * supplies. Resolving a registered instance returns that stored object. An interface with neither
 * kind of registration makes resolution throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Xml.Schema;
using Common.Helpers;

namespace Managers.InstanceManaging
{
  class ServiceLocator
  {
    #region Fields

    private readonly Dictionary<Type, Type> _registeredTypes = new Dictionary<Type, Type>();

    private readonly Dictionary<Type, object> _registeredInstances = new Dictionary<Type, object>();

    #endregion

    #region Methods

    public void RegisterType(Type interfaceType, Type implementingType, bool registerIfAlreadyRegistered)
    {
      RegisterType(interfaceType, implementingType, registerIfAlreadyRegistered, this); 
    }
    private void RegisterType(Type interfaceType, Type implementingType, bool registerIfAlreadyRegistered, object originalContainer)
    {
      // When the flag is false, an interface that already has a registered instance also blocks
      // the type mapping.
      if ((!registerIfAlreadyRegistered) && (IsTypeRegistered(interfaceType)))
      {
        return;
      }

      if (_registeredTypes.ContainsKey(interfaceType))
      {
        _registeredTypes[interfaceType] = implementingType;
        return;
      }
      _registeredTypes.Add(interfaceType, implementingType);
    }

    public TInterface ResolveType<TInterface>(XmlSchema schema)
    {
      var resolved = ResolveType(typeof(TInterface));
      // A result that is not a Type came from the instance table and is cast and returned as it
      // is.
      if (!(resolved is Type))
        return (TInterface)resolved;
      // The implementing type needs a public constructor that takes one schema argument, and each
      // call creates a new object.
      return (TInterface) Activator.CreateInstance(resolved as Type, new object[]{schema});
    }
    public TInterface ResolveType<TInterface>(string name, IExtendedXmlDocument doc, XmlSchema schema)
    {
      var resolved = ResolveType(typeof(TInterface));
      if (!(resolved is Type))
        return (TInterface)resolved;
      // The constructor has to accept the name, document and schema in that order.
      return (TInterface)Activator.CreateInstance(resolved as Type, new object[] { name, doc, schema });
    }
    public TInterface ResolveType<TInterface>(IExtendedXmlDocument doc, XmlSchema schema)
    {
      var resolved = ResolveType(typeof(TInterface));
      if (!(resolved is Type))
        return (TInterface) resolved;
      // The constructor has to accept the document and then the schema.
      return (TInterface) Activator.CreateInstance(resolved as Type, new object[]{doc, schema});
    }
    private object ResolveType(Type interfaceType)
    {
      if (!IsTypeRegistered(interfaceType))
      {
        throw new NotSupportedException(
          string.Format("The type '{0}' is not registered", interfaceType.FullName));
      }

      // The type table is checked first, so when an interface has both a mapped type and an
      // instance, resolution builds a new object.
      if (_registeredTypes.ContainsKey(interfaceType))
      {
        return _registeredTypes[interfaceType];
      }

      if (_registeredInstances.ContainsKey(interfaceType))
      {
        return _registeredInstances[interfaceType];
      }
      return null;
    }
    
    private bool IsTypeRegistered(Type interfaceType)
    {
      if (_registeredInstances.ContainsKey(interfaceType))
      {
        return true;
      }

      if (_registeredTypes.ContainsKey(interfaceType))
      {
        return true;
      }

      return false;
    }

    public void RegisterInstance<TInterface>(TInterface instance)
    {
      RegisterInstance(typeof(TInterface), instance);
    }
    /// <summary>
    /// Registering again for the same interface replaces the stored instance.
    /// </summary>
    private void RegisterInstance(Type interfaceType, object instance)
    {
      if (_registeredInstances.ContainsKey(interfaceType))
      {
        _registeredInstances[interfaceType] = instance;
        return;
      }

      _registeredInstances.Add(interfaceType, instance);
    }


    #endregion
  }
}
