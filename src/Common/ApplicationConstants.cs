/*
 * Shared constants: file names for jobs, schemas, hardware info, toolbar menus and help, plus two
 * scale factors.
 */
namespace Common
{
    public static class ApplicationConstants
    {
        public const string DEFAULT_JOB_NAME = "Default";
        /// <summary>
        /// Both parts are const, so the result, "DefaultJob.xml", is itself a constant usable
        /// wherever constants are required.
        /// </summary>
        public const string DEFAULT_JOB_NAME_XML = DEFAULT_JOB_NAME + "Job.xml";

        /// <summary>
        /// Job and schema names below are bare file names with no folder, left for callers to
        /// place.
        /// </summary>
        public const string JOB_FILE_NAME = "Job.xml";
        public const string JOB_SCHEMA_FILE_NAME = "JobSchema.xsd";
        public const string RESULTS_SCHEMA_FILE_NAME = "ResultsSchema.xsd";
        public const string ENVIRONMENT_SCHEMA_FILE_NAME = "EnvironmentSchema.xsd";
        public const string STATISTICS_SCHEMA_FILE_NAME = "StatisticsSchema.xsd";
        public const string DIAGNOSTICS_SCHEMA_FILE_NAME = "DiagnosticsSchema.xsd";
        public const string CONFIGURATION_OFFLINE_IMAGE_FILE_NAME = "ConfigurationOfflineImage";
        public const string MENU_TOOLBAR_TASKS_FILE_NAME = "MenuToolbarTasks.xml";
        public const string HARDWARE_INFO_FILE_NAME = "HardwareInfo.xml";
        public const string HARDWARE_INFO_SCHEMA_FILE_NAME = "HardwareInfoSchema.xsd";
        public const string MENU_TOOLBAR_TASKS_DEBUG_FILE_NAME = "MenuToolbarTasksDebug.xml";
        public const string HELP_FILE_NAME = "DL.CODE Contextual Help On Line Files.zip";

        /// <summary>
        /// Both scale factors are typed as byte, so any new value must stay within 0 to 255.
        /// </summary>
        public const byte DEFAULT_SCALE_FACTOR = 100;
        public const byte SERIAL_SCALE_FACTOR = 10;
    }
}
