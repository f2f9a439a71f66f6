using System.Collections.Generic;
using System.Linq;
using BaseInterfaces;
using Common.Interfaces;
using Common.Interfaces.DomainObjects;

namespace Managers
{
    /// <summary>
    /// Describes the environment related changes of a job.
    /// </summary>
    internal class JobEnvironmentRelatedChangesNew : IJobEnvironmentRelatedChangesNew
    {
        /// <summary>
        /// The sets start empty rather than null, so the SomethingChanged checks can call Any()
        /// safely.
        /// </summary>
        internal JobEnvironmentRelatedChangesNew()
        {
            JobChangedForCluster = false;
            JobAddedElements = new HashSet<IHardwareDependentElementIdentifier>();
            JobRemovedElements = new HashSet<IHardwareDependentElementIdentifier>();
            JobChangedForCroppingRegion = false;
            JobChangedForLedGroup = false;
            JobChangedForGainIncreasing = false;
            JobChangedForInternalLightingMode = false;
        }

        /// <summary>
        /// Job changed for cluster.
        /// </summary>
        public bool JobChangedForCluster { get; internal set; }

        /// <summary>
        /// True if any change is present.
        /// </summary>
        public bool SomethingChanged
        {
            get
            {
                // An empty instance reports false. Any single flag or set entry makes this true.
                return JobChangedForCluster || JobAddedElements.Any() || JobRemovedElements.Any() || JobChangedForCroppingRegion ||
                       JobChangedForLedGroup || JobChangedForGainIncreasing || JobChangedForInternalLightingMode;
            }
        }

        /// <summary>
        /// True if any change relevant for the monitor is present.
        /// </summary>
        public bool SomethingChangedMonitor
        {
            get
            {
                // The same test as SomethingChanged without the cropping region, so a
                // cropping-only change does not count for the monitor.
                return JobChangedForCluster || JobAddedElements.Any() || JobRemovedElements.Any() ||
                       JobChangedForLedGroup || JobChangedForGainIncreasing || JobChangedForInternalLightingMode;
            }
        }

        /// <summary>
        /// Elements added to the job.
        /// </summary>
        public ISet<IHardwareDependentElementIdentifier> JobAddedElements { get; internal set; }

        /// <summary>
        /// Elements removed from the job.
        /// </summary>
        public ISet<IHardwareDependentElementIdentifier> JobRemovedElements { get; internal set; }

        /// <summary>
        /// Job changed for cropping region.
        /// </summary>
        public bool JobChangedForCroppingRegion { get; internal set; }

        /// <summary>
        /// Job changed for led group.
        /// </summary>
        public bool JobChangedForLedGroup { get; internal set; }

        /// <summary>
        /// Job changed for gain increasing.
        /// </summary>
        public bool JobChangedForGainIncreasing { get; internal set; }

        /// <summary>
        /// Job changed for internal lighting mode.
        /// </summary>
        public bool JobChangedForInternalLightingMode { get; internal set; }
    }
}
