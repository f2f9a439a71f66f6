/*
 * Holds only public string constants, with no methods, state or required call order. The values
 * fall into groups: setup parameter type names for image processing tools, fieldbus keys, one
 * program node name, and three sets of lowercase node names that each cover the same five decoder
 * and filter kinds.
 */
namespace DomainObjects.Helpers
{
    /// <summary>
    /// Because these are const fields, C# copies their values into each referencing assembly at
    /// compile time, so changing a value requires recompiling those callers.
    /// </summary>
    public static class ToolHelper
    {
        #region Image Processing Tools

        /// <summary>
        /// Values here use two forms: most end in "SetupParameterType", while the reader and filter
        /// entries start with "setupParameter" instead.
        /// </summary>
        public const string BRIGTHNESS = "brightnessSetupParameterType";
        public const string CONTRAST = "contrastSetupParameterType";
        public const string CORRELATIVE_PATTERN_MATCH = "correlativePatternMatchSetupParameterType";
        public const string CONTOUR_BASED_CONTOUR_MATCH = "countourBasedContourMatchPatternMatchSetupParameterType";
        public const string CONTOUR_CORNER_BASED = "countourCornerBasedPatternMatchSetupParameterType";
        public const string EDGE = "edgeSetupParameterType";
        public const string WIDTH = "widthSetupParameterType";
        public const string OCV = "ocvSetupParameterType";
        public const string OCR = "ocrSetupParameterType";
        /// <summary>
        /// The 2D, 1D, postal codes and vericode readers and the filter match the five kinds used
        /// by the node name groups below.
        /// </summary>
        public const string DATAMATRIX_READER = "setupParameter2DDecoderType";
        public const string BARCODE_READER = "setupParameter1DDecoderType";
        public const string POSTAL_READER = "setupParameterPostalCodesDecoderType";
        public const string VERICODE_READER = "setupParameterVericodeDecoderType";
        public const string FILTER = "setupParameterFilterType";

        #endregion

        #region Fieldbus

        /// <summary>
        /// Fieldbus keys are short camelCase words, unlike the all-lowercase node names that
        /// follow.
        /// </summary>
        public const string CHANNEL = "channel";
        public const string FIELDBUS = "fieldbus";
        public const string OPERATING_MODES = "operatingMode";

        #endregion

        #region BUT Program Node

        public const string IPT_NODE_NAME = "imageprocessingtool";

        #endregion

        #region BUT Nodes

        #region SetupParameters

        /// <summary>
        /// Each node name is a group prefix plus a kind suffix, for example "setupparameter" plus
        /// "1ddecoder" gives "setupparameter1ddecoder".
        /// </summary>
        public const string SETUP_PARAMETERS_1D_DECODER_NODE_NAME = "setupparameter1ddecoder";
        public const string SETUP_PARAMETERS_2D_DECODER_NODE_NAME = "setupparameter2ddecoder";
        public const string SETUP_PARAMETERS_FILTER_NODE_NAME = "setupparameterfilter";
        public const string SETUP_PARAMETERS_POSTAL_DECODER_NODE_NAME = "setupparameterpostalcodesdecoder";
        public const string SETUP_PARAMETERS_VERICODE_DECODER_NODE_NAME = "setupparametervericodedecoder";

        #endregion

        #region SuccessConditions
        
        /// <summary>
        /// The suffixes match the setup parameter group; only the "successconditions" prefix
        /// differs.
        /// </summary>
        public const string SUCCESS_CONDITIONS_1D_DECODER_NODE_NAME = "successconditions1ddecoder";
        public const string SUCCESS_CONDITIONS_2D_DECODER_NODE_NAME = "successconditions2ddecoder";
        public const string SUCCESS_CONDITIONS_FILTER_NODE_NAME = "successconditionsfilter";
        public const string SUCCESS_CONDITIONS_POSTAL_DECODER_NODE_NAME = "successconditionspostalcodesdecoder";
        public const string SUCCESS_CONDITIONS_VERICODE_DECODER_NODE_NAME = "successconditionsvericodedecoder";

        #endregion

        #region OutputFormatConditions

        /// <summary>
        /// Same five suffixes again, with the "outputformatconditions" prefix.
        /// </summary>
        public const string OUTPUT_FORMAT_CONDITIONS_1D_DECODER_NODE_NAME = "outputformatconditions1ddecoder";
        public const string OUTPUT_FORMAT_CONDITIONS_2D_DECODER_NODE_NAME = "outputformatconditions2ddecoder";
        public const string OUTPUT_FORMAT_CONDITIONS_FILTER_NODE_NAME = "outputformatconditionsfilter";
        public const string OUTPUT_FORMAT_CONDITIONS_POSTAL_DECODER_NODE_NAME = "outputformatconditionspostalcodesdecoder";
        public const string OUTPUT_FORMAT_CONDITIONS_VERICODE_DECODER_NODE_NAME = "outputformatconditionsvericodedecoder";

        #endregion

        #endregion
    }
}
