/*
 * Job document: serializable, parsable and schema-versioned, holding its task, family model and
 * global rules.
 */
using System;
using Common.Interfaces;
using BaseInterfaces.Enums;

namespace BaseInterfaces
{
    public interface IJobBase : ISerializable, IParsable, IVersionable, IDomainObjectBase
    {
        ITaskBase Task { get; }
        string FamilyModel { get; set; }
        IGlobalJobRules GlobalJobRules { get; }
    }
}
