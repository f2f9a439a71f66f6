/*
 * Job-wide rule entry points: for each of the three cluster configurations a master and a slave
 * variant, plus one LQL recalibration rule.
 */
namespace BaseInterfaces
{
    public interface IGlobalJobRules
    {
        void ApplyClusterPhaseModeConfigurationRulesMaster();
        void ApplyClusterPackTrackConfigurationRulesMaster();
        void ApplyClusterMultiDataConfigurationRulesMaster();
        void ApplyClusterPhaseModeConfigurationRulesSlave();
        void ApplyClusterPackTrackConfigurationRulesSlave();
        void ApplyClusterMultiDataConfigurationRulesSlave();
        void ApplyLQLRecalibrationRules();
    }
}
