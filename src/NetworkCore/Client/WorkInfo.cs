using System;

namespace NetworkCore.Client
{
    /// <summary>
    /// The work of one collector thread: its method and how often it runs. The thread wakes every
    /// Step milliseconds and counts CurrentInterval up by Step; when it reaches SleepTime the work
    /// runs and the count starts again at Step.
    /// </summary>
    internal class WorkInfo
    {
        /// <summary>
        /// The wake-up tick of every collector, a divisor of all their poll intervals.
        /// </summary>
        private const int STEP_MS = 50;

        public WorkInfo(Action workMethod, int sleepTime)
        {
            WorkMethod = workMethod;
            SleepTime = sleepTime;
            Step = STEP_MS;
            // The first pass runs the work at once.
            CurrentInterval = sleepTime;
        }

        public Action WorkMethod { get; private set; }

        public int SleepTime { get; set; }

        public int Step { get; private set; }

        public int CurrentInterval { get; set; }
    }
}
