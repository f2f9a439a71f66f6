using System.Collections.Generic;
using BaseInterfaces;
using Common.Interfaces;
using Common.Interfaces.DomainObjects;

namespace Managers
{
    /// <summary>
    /// Base information about the current job.
    /// </summary>
    internal class JobInformationBase : ISynchronizationInformationBase
    {
        /// <summary>
        /// Current job.
        /// </summary>
        public IJobBase CurrentJob { get; internal set; }
    }

    /// <summary>
    /// Information about a job change.
    /// </summary>
    internal class JobChangeInformation : JobInformationBase, ISynchronizationInformationExtended, ISynchronizationInformationBase
    {
        /// <summary>
        /// EnvironmentRelatedChanges is never null after construction, but
        /// CrossConditionRulesChanges stays null until it is assigned.
        /// </summary>
        public JobChangeInformation()
        {
            EnvironmentRelatedChanges = new JobEnvironmentRelatedChangesNew();
        }

        /// <summary>
        /// Environment related changes.
        /// </summary>
        public IJobEnvironmentRelatedChangesNew EnvironmentRelatedChanges { get; internal set; }

        /// <summary>
        /// Cross condition rules changes.
        /// </summary>
        public IList<IParam> CrossConditionRulesChanges { get; internal set; }
    }

    /// <summary>
    /// Version, family and model of a job.
    /// </summary>
    internal class JobInformationNew : IJobInformationNew
    {
        /// <summary>
        /// A plain holder with no checks, so any of the three values may be null.
        /// </summary>
        public SchemaVersion Version { get; set; }
        public string Family { get; set; }
        public string Model { get; set; }
    }
}
