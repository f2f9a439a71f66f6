/*
 * Rewrites the first task of a job for a cluster role or for recalibration. Each Apply…Master or
 * Apply…Slave method does three things: it sets the operating-mode general settings, it trims the
 * choice list of the opmodetype parameter, and it then adjusts input events, sensors, result
 * analysis or multidata start options. Every method works through _job.Tasks.First() or Tasks[0],
 * so the job must hold at least one task. ApplyLQLRecalibrationRules empties the task's image
 * processing tools by finding each tool's tree item in the job XML, then adds one new tool.
 */
using Common.Interfaces.DomainObjects;
using BaseInterfaces;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace DomainObjects
{
    /// <summary>
    /// This class contains the global rules which are applied to a certain job.
    /// </summary>
    public class GlobalJobRules : IGlobalJobRules
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="job">The job on which the rules will be applied</param>
        public GlobalJobRules(IJobType job)
        {
            // The job is stored without a null check, so a null job fails on the first Apply call
            // rather than here.
            _job = job;
        }

        #region IGlobalJobRules Members

        /// <summary>
        /// Applies the cluster PM configuration (PhaseMode) for a master device
        /// </summary>
        public void ApplyClusterPhaseModeConfigurationRulesMaster()
        {
            IOperatingModeType operatingMode = _job.Tasks.First().OperatingMode;
            operatingMode.GeneralSettings.OpModeType = 1;  //1 = PhaseMode
            // AutoTriggeringStatus and ClusterOperatingMode are set to 1 here and in both
            // pack-track methods, while the multidata methods set ClusterOperatingMode to 0.
            operatingMode.GeneralSettings.AutoTriggeringStatus = 1;
            operatingMode.GeneralSettings.ClusterOperatingMode = 1;
            
            
            // The parameter is fetched by key so its ItemsSource can be edited; if the entry is
            // not an IParam<int>, the as cast yields null and the next line throws.
            IParam<int> paramOpModeType = operatingMode.GeneralSettings["opmodetype"] as IParam<int>;
            Dictionary<int, string> itemsSource = paramOpModeType.ItemsSource;
            // The phase-mode and pack-track methods remove key 0 from this dictionary, while the
            // multidata methods remove key 1 instead.
            if (itemsSource.ContainsKey(0))
            {
                itemsSource.Remove(0);
            }

            // Both phase lists are cleared before the first input is added to each, so earlier
            // phase events are not kept alongside it; the task needs at least one input.
            operatingMode.ReadingPhaseOffType.ClearEvents();
            operatingMode.ReadingPhaseOn.ClearEvents();
            operatingMode.ReadingPhaseOn.AddEvent(_job.Tasks.First().Inputs.First());
            operatingMode.ReadingPhaseOffType.AddEvent(_job.Tasks.First().Inputs.First());
            // The off list's first event is the one just added after the clear, so Edge is set on
            // the first input's event.
            operatingMode.ReadingPhaseOffType.InputEvents.First().Edge = 1;
            // Only the phase-mode master changes the result expression type; no other method here
            // does.
            _job.Tasks.First().ChangeResultExpressionType(typeof(IResultExpressionDataType));
        }

        /// <summary>
        /// Applies the cluster PT configuration (PackTrack) for a master device
        /// </summary>
        public void ApplyClusterPackTrackConfigurationRulesMaster()
        {
            IOperatingModeType operatingMode = _job.Tasks.First().OperatingMode;
            operatingMode.GeneralSettings.OpModeType = 2; //2 = PackTrack
            operatingMode.GeneralSettings.AutoTriggeringStatus = 1;
            operatingMode.GeneralSettings.ClusterOperatingMode = 1;

            
            IParam<int> paramOpModeType = operatingMode.GeneralSettings["opmodetype"] as IParam<int>;
            Dictionary<int, string> itemsSource = paramOpModeType.ItemsSource;
            if (itemsSource.ContainsKey(0))
            {
                itemsSource.Remove(0);
            }

            // Unlike the phase lists, the presence sensor's events are not cleared before the
            // first input is added.
            IPresenceSensorType presenceSensor = _job.Tasks.First().Sensors.PresenceSensor;
            IEncoderSensorType encoderSensor = _job.Tasks.First().Sensors.EncoderSensor;

            presenceSensor.AddEvent(_job.Tasks.First().Inputs.First());
            // EncoderType 1 is set by both pack-track methods, master and slave.
            encoderSensor.EncoderType = 1;
        }

        /// <summary>
        /// Applies the multidata configuration for a master device.
        /// </summary>
        public void ApplyClusterMultiDataConfigurationRulesMaster()
        {
            IOperatingModeType operatingMode = _job.Tasks.First().OperatingMode;
            operatingMode.GeneralSettings.ClusterOperatingMode = 0;
      
            IParam<int> paramOpModeType = operatingMode.GeneralSettings["opmodetype"] as IParam<int>;
            Dictionary<int, string> itemsSource = paramOpModeType.ItemsSource;
            if (itemsSource.ContainsKey(1))
            {
                itemsSource.Remove(1);
            }

            // Multidata leaves OpModeType and AutoTriggeringStatus as they were; only cluster
            // mode, the choice list and the start options change.
            _job.Tasks.First().DefaultMasterMultidataStartOptions();
        }

        /// <summary>
        /// Applies the cluster PM configuration (PhaseMode) for a slave device
        /// </summary>
        public void ApplyClusterPhaseModeConfigurationRulesSlave()
        {
            IOperatingModeType operatingMode = _job.Tasks.First().OperatingMode;
            operatingMode.GeneralSettings.OpModeType = 1;  //PhaseMode
            operatingMode.GeneralSettings.AutoTriggeringStatus = 1;
            operatingMode.GeneralSettings.ClusterOperatingMode = 1;

            IParam<int> paramOpModeType = operatingMode.GeneralSettings["opmodetype"] as IParam<int>;
            Dictionary<int, string> itemsSource = paramOpModeType.ItemsSource;
            if (itemsSource.ContainsKey(0))
            {
                itemsSource.Remove(0);
            }
            
            // Slaves set analysismode to 1 on the first result analysis instead of touching input
            // events, so ResultAnalysis must not be empty.
            IResultAnalysisType resultAnalysis =
                _job.Tasks.First().ResultAnalysis.First();
            (resultAnalysis["analysismode"] as IParam<int>).Value = 1;
        }

        /// <summary>
        /// Applies the cluster PT configuration (PackTrack) for a slave device
        /// </summary>
        public void ApplyClusterPackTrackConfigurationRulesSlave()
        {
            IOperatingModeType operatingMode = _job.Tasks.First().OperatingMode;
            operatingMode.GeneralSettings.OpModeType = 2; //2 = PackTrack
            operatingMode.GeneralSettings.AutoTriggeringStatus = 1;
            operatingMode.GeneralSettings.ClusterOperatingMode = 1;
            
            IParam<int> paramOpModeType = operatingMode.GeneralSettings["opmodetype"] as IParam<int>;
            Dictionary<int, string> itemsSource = paramOpModeType.ItemsSource;
            if (itemsSource.ContainsKey(0))
            {
                itemsSource.Remove(0);
            }
            
            IResultAnalysisType resultAnalysis =
                _job.Tasks.First().ResultAnalysis.First();
            (resultAnalysis["analysismode"] as IParam<int>).Value = 1;

            IEncoderSensorType encoderSensor = _job.Tasks.First().Sensors.EncoderSensor;
            encoderSensor.EncoderType = 1;
        }

        /// <summary>
        /// Applies the multidata configuration for a slave device.
        /// </summary>
        public void ApplyClusterMultiDataConfigurationRulesSlave()
        {
            IOperatingModeType operatingMode = _job.Tasks.First().OperatingMode;
            operatingMode.GeneralSettings.ClusterOperatingMode = 0;
            
            IParam<int> paramOpModeType = operatingMode.GeneralSettings["opmodetype"] as IParam<int>;
            Dictionary<int, string> itemsSource = paramOpModeType.ItemsSource;
            if (itemsSource.ContainsKey(1))
            {
                itemsSource.Remove(1);
            }
            
            // This is the only step that differs from the multidata master, which calls the master
            // start-option defaults.
            _job.Tasks.First().DefaultSlaveMultidataStartOptions();
        }

        /// <summary>
        /// Replaces every image processing tool of the first task with a single newly created one.
        /// </summary>
        public void ApplyLQLRecalibrationRules()
        {
            //Delete all image processing tools
            while( _job.Tasks[0].Att.ImageProcessingTools.Any() )
            {
                XmlNodeList nodeList = (_job as System.Xml.XmlElement).SelectNodes(
                    string.Format("//*[@paramRefKey={0}]", _job.Tasks[0].Att.ImageProcessingTools.First().ParamId));
                // When nothing matches, nodeList[0] is null, so the is check fails and nothing is
                // removed on this pass.
                if (nodeList != null && (nodeList[0] is IImageProcessingToolTreeItemType))
                {
                    _job.Tasks[0].RemoveImageProcessingTool(nodeList[0] as IImageProcessingToolTreeItemType, false);
                }
            }
        
            // The tool definition is looked up by its type name and display name strings.
            IImageProcessingToolType iptType = _job.Tasks[0].Att.GetImageProcessingTool("setupParameter1DDecoderType", "CODE 128");
            // The new tree item is built from and added under the first IAR tree item, so the task
            // tree must contain at least one.
            IImageProcessingToolTreeItemType iarTreeItem = _job.Tasks[0].Att.AbstractTaskTree.IarTreeItems.First().CreateIptTreeItem(iptType, -1);
            _job.Tasks[0].AddImageProcessingTool(iarTreeItem, _job.Tasks[0].Att.AbstractTaskTree.IarTreeItems.First(), null, false);        
        }

        #endregion

        #region private members
        /// <summary>
        /// Private variable for the job which makes the class.
        /// </summary>
        private IJobType _job = null;
        
        #endregion
    }
}
