/*
 * Sets up a 1D barcode tool by filling the base tool's three choice items with 1D decoder elements
 * created from the owner document. When a symbology name is given, the constructor finds the
 * matching entry in the "searchingsymbology" parameter's enum source and stores that entry's
 * integer key. It also registers image acquisition recipes and setup parameter filters as allowed
 * parents, using int.MaxValue as their limit.
 */
using System;
using System.Linq;
using System.Xml.Schema;

using Common;
using Common.Interfaces.DomainObjects;
using Common.Interfaces.Job.Base;
using Common.Helpers;

namespace DomainObjects.PluginObjects.ImageProcessingTools
{
    /// <summary>
    /// Barcode reader
    /// </summary>
    class BarcodeReader : ImageProcessingTool
    {
        /// <summary>
        /// Initialize instance
        /// </summary>
        /// <param name="name">tool name</param>
        /// <param name="doc"></param>
        /// <param name="schema"></param>
        /// <param name="searchingsymbology"></param>
        public BarcodeReader(string name, IExtendedXmlDocument doc, XmlSchema schema, string searchingsymbology = null)
            : base(name, doc, schema)
        {
            //Set parameters
            ((IChoiceItem)SetupParameters).Item =(object)((IExtendedXmlDocument)OwnerDocument).CreateElement("setupparameter1ddecoder", typeof(ISetupParameter1DDecoderType));
            ((IChoiceItem)SuccessConditions).Item = (object)((IExtendedXmlDocument)OwnerDocument).CreateElement("successconditions1ddecoder", typeof(ISuccessConditions1DDecoderType));
            ((IChoiceItem)OutputFormatConditions).Item = (object)((IExtendedXmlDocument)OwnerDocument).CreateElement("outputformatconditions1ddecoder", typeof(IOutputFormatCondition1DDecoderType));
            // The symbology is matched on the display value and stored by key. First throws if no
            // entry's Value equals the given string.
            if (searchingsymbology != null)
            {
                var paramav = ((
                    (IParamTool<string, object>)((IChoiceItem)SetupParameters).Item)
                    ["searchingsymbology"] as IParam).EnumSource;
                var value = paramav.First(s => s.Value == searchingsymbology);
                ((
                    (IParamTool<string, object>)(
                    (IChoiceItem)SetupParameters).Item)
                    ["searchingsymbology"] as IParam<int>).Value = value.Key;
            }
            // The recipe key keeps the interface's leading "I", while the filter key below has it
            // trimmed to "SetupParameterFilterType". The ContainsKey checks keep repeated
            // construction from adding a duplicate key.
            if (!((IStructureRules)(((IChoiceItem)SetupParameters).Item as ISetupParameter)).SupportedParentItems.ContainsKey(typeof(IImageAcquisitionRecipeType).Name))
            {
                ((IStructureRules)(((IChoiceItem)SetupParameters).Item as ISetupParameter)).SupportedParentItems.Add(typeof(IImageAcquisitionRecipeType).Name, (UInt32)Int32.MaxValue);
            }
            if (!((IStructureRules)(((IChoiceItem)SetupParameters).Item as ISetupParameter)).SupportedParentItems.ContainsKey(typeof(ISetupParameterFilterType).Name.TrimStart(new char[] { 'I' })))
            {
                ((IStructureRules)(((IChoiceItem)SetupParameters).Item as ISetupParameter)).SupportedParentItems.Add(typeof(ISetupParameterFilterType).Name.TrimStart(new char[] { 'I' }), (UInt32)Int32.MaxValue);
            }
        }
    }
}
