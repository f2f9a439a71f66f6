/*
 * Builds a filter image-processing tool. The constructor attaches filter-specific setup,
 * success-condition and output-format elements and can preselect a search symbology. It then
 * registers two allowed parent names on the setup parameters and sets the behaviour to Filter. The
 * setup element is assigned first because every later step reads it.
 */
using System;
using System.Linq;
using System.Xml.Schema;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using Common.Interfaces.Job;
using Common.Interfaces.Job.Base;

namespace DomainObjects.PluginObjects.ImageProcessingTools
{
    internal class Filter : ImageProcessingTool
    {
        #region Constructors

        public Filter(string name, IExtendedXmlDocument doc, XmlSchema schema, string searchingsymbology = null)
            : base(name, doc, schema)
        {
            // Each element is created through the owner document from its XML element name and the
            // interface type it should carry.
            SetupParameters.Item =
                (OwnerDocument as IExtendedXmlDocument).CreateElement("setupparameterfilter",
                                                                      typeof(ISetupParameterFilterType));
            SuccessConditions.Item =
                (OwnerDocument as IExtendedXmlDocument).CreateElement("successconditionsfilter",
                                                                      typeof(ISuccessConditionsFilterType));
            OutputFormatConditions.Item =
                (OwnerDocument as IExtendedXmlDocument).CreateElement(
                    "outputformatconditionsfilter", typeof(IOutputFormatConditionFilterType));

            // A null or empty name skips preselection, leaving the parameter as created.
            if (!string.IsNullOrEmpty(searchingsymbology))
            {
                // Compares the requested name with each enum entry's Value; a matching entry's
                // integer Key is what gets stored.
                var items = (((SetupParameters.Item as
                               IParamTool<string, object>)["searchingsymbology"] as IParam).EnumSource)
                    .Where(s => s.Value == searchingsymbology);

                // With no match nothing is assigned and no error is raised; if several entries
                // match, the first one's Key wins.
                if (items.Any())
                    (((SetupParameters.Item as
                        IParamTool<string, object>)["searchingsymbology"] as IParam<int>)).Value =
                     items.First().Key;
            }

            // The check stops the same parent name from being added twice; the stored limit is
            // int.MaxValue cast to uint, 2147483647.
            if (!((SetupParameters.Item as ISetupParameter) as IStructureRules).SupportedParentItems.ContainsKey(
                typeof (IImageAcquisitionRecipeType).Name))
                ((SetupParameters.Item as ISetupParameter) as IStructureRules).SupportedParentItems.Add(
                    typeof (IImageAcquisitionRecipeType).Name, (uint)int.MaxValue);

            if (!((SetupParameters.Item as ISetupParameter) as IStructureRules).SupportedParentItems.ContainsKey(
                typeof (ISetupParameterFilterType).Name.TrimStart('I')))
                ((SetupParameters.Item as ISetupParameter) as IStructureRules).SupportedParentItems.Add(
                    typeof (ISetupParameterFilterType).Name.TrimStart('I'), (uint)int.MaxValue);

            ToolBehaviour = Common.Enums.ToolBehaviours.Filter;
        }

        #endregion Constructors
    }
}
