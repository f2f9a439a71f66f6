/*
 * Step service contract: it supplies the steps as an XmlDocument and takes selection notices, a
 * step by index and a sub-item by name.
 */
using System.Xml;

namespace UIController.JobConfigurationStepsManager
{
    public interface IJobConfigurationStepsService
    {
        XmlDocument GetStepsXmlDocument();

        void OnSelectedStepChanged(int stepIndex);

        void OnSelectedStepSubItemChanged(string name);
    }
}
