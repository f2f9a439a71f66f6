/*
 * Declares the read-only contracts through which synchronization data is handed out. These cover
 * the current job and what changed in it, focus and photometry autolearn results, statistics and
 * diagnostics tables, and a domain-object manager that supplies enumerations and job, environment,
 * result and table instances. Every property is a getter only, so none of these objects can be
 * changed through these interfaces.
 */
using System;
using System.Collections.Generic;
using System.Xml.Schema;
using ApplicationDiagnostics;
using BaseInterfaces;
using BaseInterfaces.CrossConditionRules;
using Common;
using Common.Interfaces;
using Common.Interfaces.Device;
using Common.Interfaces.DomainObjects;
using DomainObjects.Devices;

namespace Managers
{
    public interface ISynchronizationInformationBase
    {
        IJobBase CurrentJob { get; }
    }

    /// <summary>
    /// Adds two things to the current job: the summary of environment-related changes and the
    /// parameters touched by cross-condition rules.
    /// </summary>
    public interface ISynchronizationInformationExtended : ISynchronizationInformationBase
    {
        IJobEnvironmentRelatedChangesNew EnvironmentRelatedChanges { get; }
        IList<IParam> CrossConditionRulesChanges { get; }

    }

    public interface IJobInformationNew
    {
        SchemaVersion Version { get; }
        string Family { get; }
        string Model { get; }
    }

    /// <summary>
    /// The flags say whether and where the job changed. The two sets hold the hardware-dependent
    /// elements that were added to and removed from the job.
    /// </summary>
    public interface IJobEnvironmentRelatedChangesNew
    {
        bool JobChangedForCluster { get; }
        bool SomethingChanged { get; }
        bool SomethingChangedMonitor { get; }
        ISet<IHardwareDependentElementIdentifier> JobAddedElements { get; }
        ISet<IHardwareDependentElementIdentifier> JobRemovedElements { get; }
        bool JobChangedForCroppingRegion { get; }
        bool JobChangedForLedGroup { get; }
        bool JobChangedForGainIncreasing { get; }
        bool JobChangedForInternalLightingMode { get; }
    }

    public interface IDomainObjectEditingInfo<T> 
    { 
        T DomainObject { get; }
    } 

    public interface IStatisticsDiagnosticsData
    {
        IStatisticsTableBase Statistics { get; }
        IDiagnosticsTableBase Diagnostics { get; }
    }

    public interface IFocusAutolearnResult
    {
        IImageInfo ImageInfoData { get; }
        bool CalibratedWithTestChart { get; }
        int ReadingDistanceMm { get; }
    }

    /// <summary>
    /// Implemented by PhotometryAutolearnResult, which adds setters and an internal FinalImage
    /// stream that is not visible through this interface.
    /// </summary>
    public interface IPhotometryAutolearnResult
    {
        bool IsOptimum { get; }
        int ExposureTimeUs { get; }
        int Gain { get; }
        int GainIncreasing { get; }
    }

    public interface IImageInfo
    {
        int Ppi { get; }
        IFovInfoData FovInfo { get; }
        decimal FrameRateSeconds { get; }
        int ProcessingTimeMs { get; }
    }

    public interface IFovInfoData
    {
        int WidthMm { get; }
        int HeightMm { get; }
    }

    public interface IPhotometryAutolearnInfo
    {
        double LineSpeed { get; }
        double CodeResolution { get; }
    }

    public interface IDomainObjectsManager
	{
		IDictionary<int, string> GetEnumeration(string enumerationName);
		IEnvironmentBase GetEnvironmentInstance();
		IJobBase GetJobInstance();
		IAttResultBase GetAttResultsInstance();
		IDiagnosticsTableBase GetDiagnosticsTableInstance();
		IStatisticsTableBase GetStatisticsTableInstance();
		IList<IStatistic> GetTheoricalStatistics();
		IList<IDiagnostic> GetTheoricalDiagnostics();
        IHardwareInfoBase GetHardwareInfoInstance();
	}

    /// <summary>
    /// Builds a domain-object manager for a given XML schema, with a LanguagesManager and
    /// Diagnostics supplied alongside it.
    /// </summary>
    public interface IDomainObjectsManagerFactory
    {
        IDomainObjectsManager CreateNewDomainObjectsManager(XmlSchema schema, LanguagesManager languagesManager, Diagnostics diagnostics);
    }

    public interface IPhaseInfo
    {
        Int32 PhaseId { get; }
    }

    /// <summary>
    /// What a command needs to know of the configuration session before it changes the device.
    /// </summary>
    public interface ISynchronizationManagerConfigurationSession
    {
        bool TemporaryChangesExistsOnDeviceAfterEnteringConfiguration { get; }
    }
}
