/*
 * Holds the program's per-user preferences as typed properties over the ApplicationSettingsBase
 * store, all reached through the one shared Default instance. Each property reads and writes the
 * store entry whose key is the same text as its own name. The attributes above each property make
 * the value user-scoped and give the text that is converted to the property's type when the user
 * has no saved value. The values cover display flags, file and folder paths, buffer and log
 * limits, serial-line options and a discovery address string. Values are loaded from the store on
 * first access, and changes stay in memory until the base class's Save is called.
 */
using System.Configuration;

namespace IVS_UI
{
    /// <summary>
    /// The program's user settings, read and written by name through SettingsManager (one
    /// property for each SettingsManager.KnownProperties member, with its default).
    /// </summary>
    public sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Built once, when the type is first used. Synchronized hands back the instance it is
        /// given, marked so that access to its values is locked, which is why the cast back to
        /// Settings holds; every user of Default therefore shares one set of values across threads.
        /// </summary>
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        /// <summary>
        /// Returns the same instance on every call, so a value set through it is seen by every
        /// other caller at once, before anything is saved.
        /// </summary>
        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// The key passed to the indexer must be the exact text of the property name: the base
        /// class names each setting after its property, and an unknown key throws instead of
        /// reading. With nothing saved, the default text "False" is converted to bool false.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool Upgraded
        {
            // The indexer returns object; the cast unboxes a bool, which matches because the
            // setting's type is taken from this property's type.
            get { return (bool)this["Upgraded"]; }
            // Changes only the in-memory value; it reaches the user's store when Save runs on this
            // instance.
            set { this["Upgraded"] = value; }
        }

        /// <summary>
        /// Stored as a plain culture name, not a CultureInfo; the setter takes any string, so
        /// turning it into a culture, and rejecting a bad name, is left to the code that reads it.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("en-US")]
        public string CurrentCulture
        {
            get { return (string)this["CurrentCulture"]; }
            set { this["CurrentCulture"] = value; }
        }

        /// <summary>
        /// Also plain text; no list of allowed level names is kept here, so any string can be
        /// saved.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("Error")]
        public string CurrentLogLevel
        {
            get { return (string)this["CurrentLogLevel"]; }
            set { this["CurrentLogLevel"] = value; }
        }

        /// <summary>
        /// With nothing saved, the default text "10" is converted to int 10 and the getter unboxes
        /// it as 10. No range is applied, so zero or a negative number is stored as given.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("10")]
        public int BufferSize
        {
            get { return (int)this["BufferSize"]; }
            set { this["BufferSize"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool IsSaveBufferImage
        {
            get { return (bool)this["IsSaveBufferImage"]; }
            set { this["IsSaveBufferImage"] = value; }
        }

        /// <summary>
        /// Path settings are stored as raw strings; nothing here checks that the text is a valid
        /// path or that the folder exists.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string StorageFolder
        {
            get { return (string)this["StorageFolder"]; }
            set { this["StorageFolder"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string SimulatorImagesFolder
        {
            get { return (string)this["SimulatorImagesFolder"]; }
            set { this["SimulatorImagesFolder"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool DisplayTimestamp
        {
            get { return (bool)this["DisplayTimestamp"]; }
            set { this["DisplayTimestamp"] = value; }
        }

        /// <summary>
        /// A bare int with default 1; the setter takes any int, so the meaning and valid range of
        /// each number belong to the code that reads it, and the same holds for TimestampFormat
        /// below.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("1")]
        public int CharsFormat
        {
            get { return (int)this["CharsFormat"]; }
            set { this["CharsFormat"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("1")]
        public int TimestampFormat
        {
            get { return (int)this["TimestampFormat"]; }
            set { this["TimestampFormat"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool SimulatorWindowVisibility
        {
            get { return (bool)this["SimulatorWindowVisibility"]; }
            set { this["SimulatorWindowVisibility"] = value; }
        }

        /// <summary>
        /// Kept separately from SimulatorImagesFolder: setting one leaves the other unchanged, and
        /// each keeps its own saved value.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool UseDefaultSimulatorImageFolder
        {
            get { return (bool)this["UseDefaultSimulatorImageFolder"]; }
            set { this["UseDefaultSimulatorImageFolder"] = value; }
        }

        /// <summary>
        /// Each visibility flag is a separate entry, so setting one never touches another; of the
        /// five flags from here to IsLoaclDbVisible, only IsLoaclDbVisible defaults to False.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool IsImageBufferVisible
        {
            get { return (bool)this["IsImageBufferVisible"]; }
            set { this["IsImageBufferVisible"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool IsConsoleVisible
        {
            get { return (bool)this["IsConsoleVisible"]; }
            set { this["IsConsoleVisible"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool IsLedVisible
        {
            get { return (bool)this["IsLedVisible"]; }
            set { this["IsLedVisible"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool IsResultVisible
        {
            get { return (bool)this["IsResultVisible"]; }
            set { this["IsResultVisible"] = value; }
        }

        /// <summary>
        /// The key keeps this exact spelling; renaming the property, and with it the key, would
        /// leave any value saved under the current name unread, so the user would get the default
        /// again.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool IsLoaclDbVisible
        {
            get { return (bool)this["IsLoaclDbVisible"]; }
            set { this["IsLoaclDbVisible"] = value; }
        }

        /// <summary>
        /// The job, firmware, backup, restore and image database paths that follow are each their
        /// own entry, so remembering one location does not move another.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string SaveJobToPcPath
        {
            get { return (string)this["SaveJobToPcPath"]; }
            set { this["SaveJobToPcPath"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string UpdateFirmwarePath
        {
            get { return (string)this["UpdateFirmwarePath"]; }
            set { this["UpdateFirmwarePath"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string DeviceBackupPath
        {
            get { return (string)this["DeviceBackupPath"]; }
            set { this["DeviceBackupPath"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string DeviceRestorePath
        {
            get { return (string)this["DeviceRestorePath"]; }
            set { this["DeviceRestorePath"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string LoadJobFromPcPath
        {
            get { return (string)this["LoadJobFromPcPath"]; }
            set { this["LoadJobFromPcPath"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string SaveImagesDbPath
        {
            get { return (string)this["SaveImagesDbPath"]; }
            set { this["SaveImagesDbPath"] = value; }
        }

        /// <summary>
        /// The default text "100" becomes int 100; no unit is fixed here and no lower or upper
        /// limit is applied.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("100")]
        public int ImageDbSize
        {
            get { return (int)this["ImageDbSize"]; }
            set { this["ImageDbSize"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool InfiniteTimeout
        {
            get { return (bool)this["InfiniteTimeout"]; }
            set { this["InfiniteTimeout"] = value; }
        }

        /// <summary>
        /// Defaults to True, while EnabledImgAndResStorage further down defaults to False; the two
        /// are separate entries and neither setter touches the other.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool EnabledImgAndResTransfer
        {
            get { return (bool)this["EnabledImgAndResTransfer"]; }
            set { this["EnabledImgAndResTransfer"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool DisplayRoi
        {
            get { return (bool)this["DisplayRoi"]; }
            set { this["DisplayRoi"] = value; }
        }

        /// <summary>
        /// This flag and DisplayPhaseOnImgInConfiguration below are separate entries, both
        /// defaulting to True, so each can be switched off on its own.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool DisplayPhaseOnImg
        {
            get { return (bool)this["DisplayPhaseOnImg"]; }
            set { this["DisplayPhaseOnImg"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool DisplayPhaseOnImgInConfiguration
        {
            get { return (bool)this["DisplayPhaseOnImgInConfiguration"]; }
            set { this["DisplayPhaseOnImgInConfiguration"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool EnabledImgAndResStorage
        {
            get { return (bool)this["EnabledImgAndResStorage"]; }
            set { this["EnabledImgAndResStorage"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string MonitorImgStoragePath
        {
            get { return (string)this["MonitorImgStoragePath"]; }
            set { this["MonitorImgStoragePath"] = value; }
        }

        /// <summary>
        /// Typed byte, so only 0 through 255 can be held: the default "100" converts to byte 100,
        /// and a caller with an int must narrow it before assigning.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("100")]
        public byte ImgScalingFactor
        {
            get { return (byte)this["ImgScalingFactor"]; }
            set { this["ImgScalingFactor"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool IsConfigurationVisible
        {
            get { return (bool)this["IsConfigurationVisible"]; }
            set { this["IsConfigurationVisible"] = value; }
        }

        /// <summary>
        /// An int rather than an enum, so any number can be saved; with nothing saved it reads 0.
        /// The key text matches the property name exactly, as every key here must.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int MontorViewType
        {
            get { return (int)this["MontorViewType"]; }
            set { this["MontorViewType"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool PrintSpecialCharacter
        {
            get { return (bool)this["PrintSpecialCharacter"]; }
            set { this["PrintSpecialCharacter"] = value; }
        }

        /// <summary>
        /// Defaults to 0 and, like the other int settings, is stored without any range check.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int LastStartupUser
        {
            get { return (int)this["LastStartupUser"]; }
            set { this["LastStartupUser"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int ChartViewType
        {
            get { return (int)this["ChartViewType"]; }
            set { this["ChartViewType"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool IsTerminalMonitorVisible
        {
            get { return (bool)this["IsTerminalMonitorVisible"]; }
            set { this["IsTerminalMonitorVisible"] = value; }
        }

        /// <summary>
        /// Separate from BufferSize although both default to 10; changing one leaves the other as
        /// it was.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("10")]
        public int MonitorBufferSize
        {
            get { return (int)this["MonitorBufferSize"]; }
            set { this["MonitorBufferSize"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool IsPackTrackInfoVisible
        {
            get { return (bool)this["IsPackTrackInfoVisible"]; }
            set { this["IsPackTrackInfoVisible"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool IsFocusVisible
        {
            get { return (bool)this["IsFocusVisible"]; }
            set { this["IsFocusVisible"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool EnabledStatisticsDiagnostics
        {
            get { return (bool)this["EnabledStatisticsDiagnostics"]; }
            set { this["EnabledStatisticsDiagnostics"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool IsGenericView
        {
            get { return (bool)this["IsGenericView"]; }
            set { this["IsGenericView"] = value; }
        }

        /// <summary>
        /// Stored independently of RunSimulatorId further down, so that id keeps its value while
        /// this flag is False.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool RunSimulatorOnStartup
        {
            get { return (bool)this["RunSimulatorOnStartup"]; }
            set { this["RunSimulatorOnStartup"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string VisionControlImageLoadPath
        {
            get { return (string)this["VisionControlImageLoadPath"]; }
            set { this["VisionControlImageLoadPath"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string VisionControlImageSavePath
        {
            get { return (string)this["VisionControlImageSavePath"]; }
            set { this["VisionControlImageSavePath"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string FilmstripImageLoadPath
        {
            get { return (string)this["FilmstripImageLoadPath"]; }
            set { this["FilmstripImageLoadPath"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string FilmstripImageSavePath
        {
            get { return (string)this["FilmstripImageSavePath"]; }
            set { this["FilmstripImageSavePath"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string RamImagesSavePath
        {
            get { return (string)this["RamImagesSavePath"]; }
            set { this["RamImagesSavePath"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool IsDiscoveryPollingEnabled
        {
            get { return (bool)this["IsDiscoveryPollingEnabled"]; }
            set { this["IsDiscoveryPollingEnabled"] = value; }
        }

        /// <summary>
        /// Defaults to False, while EnterMonitorIsPlay below defaults to True; each is read and
        /// written on its own.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool EnterConfigurationIsPlay
        {
            get { return (bool)this["EnterConfigurationIsPlay"]; }
            set { this["EnterConfigurationIsPlay"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool EnterMonitorIsPlay
        {
            get { return (bool)this["EnterMonitorIsPlay"]; }
            set { this["EnterMonitorIsPlay"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string LoadImagesDbPath
        {
            get { return (string)this["LoadImagesDbPath"]; }
            set { this["LoadImagesDbPath"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string SaveFailureToLocalDbPath
        {
            get { return (string)this["SaveFailureToLocalDbPath"]; }
            set { this["SaveFailureToLocalDbPath"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool IsLiquidLensRecalibratinInfoVisible
        {
            get { return (bool)this["IsLiquidLensRecalibratinInfoVisible"]; }
            set { this["IsLiquidLensRecalibratinInfoVisible"] = value; }
        }

        /// <summary>
        /// Kept separately from UseDefaultConsoleLogFolder, so a folder chosen here is kept even
        /// while that flag is True.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string ConsoleLogFolder
        {
            get { return (string)this["ConsoleLogFolder"]; }
            set { this["ConsoleLogFolder"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool UseDefaultConsoleLogFolder
        {
            get { return (bool)this["UseDefaultConsoleLogFolder"]; }
            set { this["UseDefaultConsoleLogFolder"] = value; }
        }

        /// <summary>
        /// Both this count and MaxLogFileSize below default to 10; no unit is fixed here, and
        /// neither setter rejects zero or a negative number.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("10")]
        public int MaxNumberOfLogFiles
        {
            get { return (int)this["MaxNumberOfLogFiles"]; }
            set { this["MaxNumberOfLogFiles"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("10")]
        public int MaxLogFileSize
        {
            get { return (int)this["MaxLogFileSize"]; }
            set { this["MaxLogFileSize"] = value; }
        }

        /// <summary>
        /// Defaults to 0; its value stays saved whatever RunSimulatorOnStartup holds.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int RunSimulatorId
        {
            get { return (int)this["RunSimulatorId"]; }
            set { this["RunSimulatorId"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool ImageNameVisiblity
        {
            get { return (bool)this["ImageNameVisiblity"]; }
            set { this["ImageNameVisiblity"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string UpdateFirmwareCustomPath
        {
            get { return (string)this["UpdateFirmwareCustomPath"]; }
            set { this["UpdateFirmwareCustomPath"] = value; }
        }

        /// <summary>
        /// This flag and ResetConsoleLoggingWhenStarted below both default to False and are set
        /// independently.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool AutomaticallyStartConsoleLogging
        {
            get { return (bool)this["AutomaticallyStartConsoleLogging"]; }
            set { this["AutomaticallyStartConsoleLogging"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool ResetConsoleLoggingWhenStarted
        {
            get { return (bool)this["ResetConsoleLoggingWhenStarted"]; }
            set { this["ResetConsoleLoggingWhenStarted"] = value; }
        }

        /// <summary>
        /// Typed uint, so a negative value cannot be assigned; the default text "1000" converts to
        /// 1000u, and the getter's cast must unbox exactly a uint.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("1000")]
        public uint StatisticsDiagnosticsPollTimeout
        {
            get { return (uint)this["StatisticsDiagnosticsPollTimeout"]; }
            set { this["StatisticsDiagnosticsPollTimeout"] = value; }
        }

        /// <summary>
        /// The default text "100" converts to int 100; no limit is applied when a larger or smaller
        /// number is set.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("100")]
        public int MaxImagesInRamSize
        {
            get { return (int)this["MaxImagesInRamSize"]; }
            set { this["MaxImagesInRamSize"] = value; }
        }

        /// <summary>
        /// Separate from DisplayScaleFactorOnImgInConfiguration; both default to False, unlike the
        /// DisplayPhaseOnImg pair above, which defaults to True.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool DisplayScaleFactorOnImg
        {
            get { return (bool)this["DisplayScaleFactorOnImg"]; }
            set { this["DisplayScaleFactorOnImg"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool DisplayScaleFactorOnImgInConfiguration
        {
            get { return (bool)this["DisplayScaleFactorOnImgInConfiguration"]; }
            set { this["DisplayScaleFactorOnImgInConfiguration"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool IsSerialDiscoveryEnabled
        {
            get { return (bool)this["IsSerialDiscoveryEnabled"]; }
            set { this["IsSerialDiscoveryEnabled"] = value; }
        }

        /// <summary>
        /// The default text is read as a member name of Common.Enums.SerialParity, so it must match
        /// a member exactly; renaming that member without changing this text breaks the default for
        /// users with no saved value.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("ParityNone")]
        public global::Common.Enums.SerialParity SerialParity
        {
            get { return (global::Common.Enums.SerialParity)this["SerialParity"]; }
            set { this["SerialParity"] = value; }
        }

        /// <summary>
        /// Same rule as SerialParity: the default text must be the exact name of a
        /// Common.Enums.SerialDataBits member.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("DataBits_8")]
        public global::Common.Enums.SerialDataBits SerialDataBits
        {
            get { return (global::Common.Enums.SerialDataBits)this["SerialDataBits"]; }
            set { this["SerialDataBits"] = value; }
        }

        /// <summary>
        /// Same rule again, for a member name of Common.Enums.SerialStopBits.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("StopBits_1")]
        public global::Common.Enums.SerialStopBits SerialStopBits
        {
            get { return (global::Common.Enums.SerialStopBits)this["SerialStopBits"]; }
            set { this["SerialStopBits"] = value; }
        }

        /// <summary>
        /// One bool for each rate name, eleven in all from Serial_921600 to Serial_1200, of which
        /// only Serial_115200 defaults to True; each setter is independent, so setting one to True
        /// leaves the others as they were.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool Serial_921600
        {
            get { return (bool)this["Serial_921600"]; }
            set { this["Serial_921600"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool Serial_460800
        {
            get { return (bool)this["Serial_460800"]; }
            set { this["Serial_460800"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool Serial_230400
        {
            get { return (bool)this["Serial_230400"]; }
            set { this["Serial_230400"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool Serial_115200
        {
            get { return (bool)this["Serial_115200"]; }
            set { this["Serial_115200"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool Serial_57600
        {
            get { return (bool)this["Serial_57600"]; }
            set { this["Serial_57600"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool Serial_38400
        {
            get { return (bool)this["Serial_38400"]; }
            set { this["Serial_38400"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool Serial_19200
        {
            get { return (bool)this["Serial_19200"]; }
            set { this["Serial_19200"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool Serial_9600
        {
            get { return (bool)this["Serial_9600"]; }
            set { this["Serial_9600"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool Serial_4800
        {
            get { return (bool)this["Serial_4800"]; }
            set { this["Serial_4800"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool Serial_2400
        {
            get { return (bool)this["Serial_2400"]; }
            set { this["Serial_2400"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool Serial_1200
        {
            get { return (bool)this["Serial_1200"]; }
            set { this["Serial_1200"] = value; }
        }

        /// <summary>
        /// Kept as text; nothing here parses it as an address, so a value that is not one is stored
        /// as given and only the code that uses it finds out.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("255.255.255.255")]
        public string DiscoveryAddress
        {
            get { return (string)this["DiscoveryAddress"]; }
            set { this["DiscoveryAddress"] = value; }
        }
    }
}
