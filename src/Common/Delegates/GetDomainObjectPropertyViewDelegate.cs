using BaseInterfaces;

namespace Common.Delegates
{
    /// <summary>
    /// Asks the host for the properties view of a domain object chosen in a control; the host
    /// returns null when it has none.
    /// </summary>
    public delegate IPropertiesViewBase GetDomainObjectPropertyViewDelegate(object choiceDomainObject, object dataContextDomainObject, string family, string model);
}
