namespace UIController.Helpers
{
    /// <summary>
    /// The first argument of the job configuration view (IConfigurationView).
    /// </summary>
    public static class ConfigurationViewModel
    {
        public enum ViewMode
        {
            /// <summary>
            /// A cluster configuration opened on the master with its default job.
            /// </summary>
            Cluster = 0,

            /// <summary>
            /// The configuration of the connected device (the master of a cluster).
            /// </summary>
            Master = 1
        }
    }
}
