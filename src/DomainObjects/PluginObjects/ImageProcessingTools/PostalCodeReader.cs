/*
 * Builds a postal-code decoder tool. The constructor attaches decoder-specific setup,
 * success-condition and output-format elements, then optionally selects a search symbology by
 * name. Finally it registers two allowed parent names on the setup parameters. The setup element
 * must be assigned before the lookup and the registrations, since both read it.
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
    internal class PostalCodeReader : ImageProcessingTool
    {
        #region Constructors

        public PostalCodeReader(string name, IExtendedXmlDocument doc, XmlSchema schema, string searchingsymbology = null) : base(name, doc, schema)
        {
            SetupParameters.Item =
                (OwnerDocument as IExtendedXmlDocument).CreateElement("setupparameterpostalcodesdecoder",
                                                                      typeof(ISetupParameterPostalCodesDecoderType));
            SuccessConditions.Item =
                (OwnerDocument as IExtendedXmlDocument).CreateElement(
                    "successconditionspostalcodesdecoder",
                    typeof(ISuccessConditionsPostalCodesDecoderType));
            OutputFormatConditions.Item =
                (OwnerDocument as IExtendedXmlDocument).CreateElement(
                    "outputformatconditionspostalcodesdecoder",
                    typeof(IOutputFormatConditionPostalCodesDecoderType));

            // Only null skips the lookup; an empty string is still searched for like any other
            // name.
            if (searchingsymbology != null)
            {
                // First throws InvalidOperationException when no enum entry's Value equals the
                // requested name, so an unknown symbology aborts construction; otherwise the
                // entry's integer Key becomes the parameter value.
                var item = (((SetupParameters.Item as
                              IParamTool<string, object>)["searchingsymbology"] as
                             IParam).EnumSource).First(s => s.Value == searchingsymbology);
                (((SetupParameters.Item as
                    IParamTool<string, object>)["searchingsymbology"] as
                   IParam<int>)).Value = item.Key;
            }


            // Registered only when absent, so an existing entry is not duplicated; the limit
            // stored is int.MaxValue as uint, 2147483647.
            if (!((SetupParameters.Item as ISetupParameter) as IStructureRules).SupportedParentItems.ContainsKey(
                typeof (IImageAcquisitionRecipeType).Name))
                ((SetupParameters.Item as ISetupParameter) as IStructureRules).SupportedParentItems.Add(
                    typeof (IImageAcquisitionRecipeType).Name, (uint)int.MaxValue);

            // The filter setup type's name, minus its leading I, "SetupParameterFilterType", is
            // accepted as a parent too.
            if (!((SetupParameters.Item as ISetupParameter) as IStructureRules).SupportedParentItems.ContainsKey(
                typeof (ISetupParameterFilterType).Name.TrimStart('I')))
                ((SetupParameters.Item as ISetupParameter) as IStructureRules).SupportedParentItems.Add(
                    typeof (ISetupParameterFilterType).Name.TrimStart('I'), (uint)int.MaxValue);
        }

        #endregion Constructors
    }
}
