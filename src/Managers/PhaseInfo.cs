using System;

namespace Managers
{
    /// <summary>
    /// The reading phase a result belongs to.
    /// </summary>
    public class PhaseInfo : IPhaseInfo
    {
        public Int32 PhaseId { get; set; }
    }
}
