/*
 * Sets up a 2D (Datamatrix) decoder tool the same way the barcode reader sets up its 1D one: the
 * three choice items receive 2D decoder elements from the owner document. An optional symbology
 * name is mapped to its integer key through the "searchingsymbology" enum source. Image
 * acquisition recipes and setup parameter filters are then registered as supported parents with an
 * int.MaxValue limit.
 */
using System.Linq;
using System.Xml.Schema;
using Common;
using Common.Interfaces.DomainObjects;
using Common.Interfaces.Job.Base;
using Common.Helpers;

namespace DomainObjects.PluginObjects.ImageProcessingTools
{
    /// <summary>
    /// Datamatrix reader
    /// </summary>
    class DatamatrixReader : ImageProcessingTool
    {
        /// <summary>
        /// Initialize instance
        /// </summary>
        /// <param name="name">Datamatrix tool name</param>
        public DatamatrixReader(string name, IExtendedXmlDocument xmlDocument, XmlSchema schema, string searchingsymbology)
            : base(name, xmlDocument, schema)
        {
            //Set parameters
            ((IChoiceItem)SetupParameters).Item = 
                (object)((IExtendedXmlDocument)OwnerDocument).CreateElement("setupparameter2ddecoder", typeof(ISetupParameter2DDecoderType));
            ((IChoiceItem)SuccessConditions).Item =
                (object)((IExtendedXmlDocument)OwnerDocument).CreateElement("successconditions2ddecoder", typeof(ISuccessConditions2DDecoderType));
            ((IChoiceItem)OutputFormatConditions).Item =
                (object)((IExtendedXmlDocument)OwnerDocument).CreateElement("outputformatconditions2ddecoder", typeof(IOutputFormatCondition2DDecoderType));
            // The symbology argument has no default here, but a null value is still accepted and
            // simply leaves the decoder's default symbology in place.
            if (searchingsymbology != null)
            {
                var paramav = (
                    (IParamTool<string, object>)(
                    (IChoiceItem)SetupParameters).Item)
                    ["searchingsymbology"] as IParam;
                // First throws when the name matches no entry's Value, so an unknown symbology
                // stops construction at this point.
                var value = paramav.EnumSource.First(s => s.Value == searchingsymbology);
                ((
                    (IParamTool<string, object>)(
                    (IChoiceItem)SetupParameters).Item)
                    ["searchingsymbology"] as IParam<int>).Value = value.Key;
            }
            if (!((IStructureRules)(((IChoiceItem)SetupParameters).Item as ISetupParameter)).SupportedParentItems.ContainsKey(typeof(IImageAcquisitionRecipeType).Name))
            {
                ((IStructureRules)(((IChoiceItem)SetupParameters).Item as ISetupParameter)).SupportedParentItems.Add(typeof(IImageAcquisitionRecipeType).Name, (uint)int.MaxValue);
            }
            // TrimStart removes every leading 'I', so the key becomes "SetupParameterFilterType".
            // The recipe key above keeps its "I" prefix.
            if (!((IStructureRules)(((IChoiceItem)SetupParameters).Item as ISetupParameter)).SupportedParentItems.ContainsKey(typeof(ISetupParameterFilterType).Name.TrimStart(new char[] { 'I' })))
            {
                ((IStructureRules)(((IChoiceItem)SetupParameters).Item as ISetupParameter)).SupportedParentItems.Add(typeof(ISetupParameterFilterType).Name.TrimStart(new char[] { 'I' }), (uint)int.MaxValue);
            }
        }
    }
}
