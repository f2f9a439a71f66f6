/*
 * Builds a Vericode decoder tool. The constructor creates its setup, success-condition and
 * output-format elements through the owner document. When a symbology name is given, it stores
 * that name's enum Key in the setup parameters. It then adds two allowed parent names to the setup
 * parameters' structure rules. Assigning the setup element first is required because the later
 * steps read it.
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
    internal class VericodeReader : ImageProcessingTool
    {
        #region Constructors

        public VericodeReader(string name, IExtendedXmlDocument doc, XmlSchema schema, string searchingsymbology = null) : base(name, doc, schema)
        {
            SetupParameters.Item =
                (OwnerDocument as IExtendedXmlDocument).CreateElement("setupparametervericodedecoder",
                                                                      typeof(ISetupParameterVericodeDecoderType));
            SuccessConditions.Item =
                (OwnerDocument as IExtendedXmlDocument).CreateElement(
                    "successconditionsvericodedecoder",
                    typeof(ISuccessConditionsVericodeDecoderType));
            OutputFormatConditions.Item =
                (OwnerDocument as IExtendedXmlDocument).CreateElement(
                    "outputformatconditionsvericodedecoder",
                    typeof(IOutputFormatConditionVericodeDecoderType));

            // Null alone skips selection; an empty string still goes through the lookup.
            if (searchingsymbology != null)
            {
                // First throws InvalidOperationException if no entry's Value matches, so
                // construction fails for an unknown name; when several match, the earliest Key is
                // stored.
                var item = (((SetupParameters.Item as
                              IParamTool<string, object>)["searchingsymbology"] as
                             IParam).EnumSource).First(s => s.Value == searchingsymbology);
                (((SetupParameters.Item as
                    IParamTool<string, object>)["searchingsymbology"] as
                   IParam<int>)).Value = item.Key;
            }

            // Added only if missing, so no duplicate key is created; the value is int.MaxValue
            // cast to uint, 2147483647.
            if (!((SetupParameters.Item as ISetupParameter) as IStructureRules).SupportedParentItems.ContainsKey(
                typeof (IImageAcquisitionRecipeType).Name))
                ((SetupParameters.Item as ISetupParameter) as IStructureRules).SupportedParentItems.Add(
                    typeof (IImageAcquisitionRecipeType).Name, (uint)int.MaxValue);

            // TrimStart('I') turns "ISetupParameterFilterType" into the key
            // "SetupParameterFilterType".
            if (!((SetupParameters.Item as ISetupParameter) as IStructureRules).SupportedParentItems.ContainsKey(
                typeof (ISetupParameterFilterType).Name.TrimStart('I')))
                ((SetupParameters.Item as ISetupParameter) as IStructureRules).SupportedParentItems.Add(
                    typeof (ISetupParameterFilterType).Name.TrimStart('I'), (uint)int.MaxValue);
        }

        #endregion Constructors
    }
}
