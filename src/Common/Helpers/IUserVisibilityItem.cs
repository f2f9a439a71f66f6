/*
 * Per user class visibility and integer occurrence limits plus a help link, shared by parameters,
 * collections and domain objects.
 */
using System.Collections.Generic;
using Common.Enums;
using BaseInterfaces.Enums;
namespace Common.Helpers
{
    public interface IUserVisibilityItem
    {
        Dictionary<UserClassTypesEnum, VisibilityState> UserVisibility { get; }
        Dictionary<UserClassTypesEnum, int> UserMinOccurs { get; }
        Dictionary<UserClassTypesEnum, int> UserMaxOccurs { get; }
        string HelpLink { get; }
    }
}
