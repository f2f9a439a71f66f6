/*
 * Holds code resolution and line speed as a settable IPhotometryAutolearnInfo.
 */
using Managers;

namespace UIController.ViewModels.CodeAutolearn
{
    internal class PhotometryAutolearnInfo : IPhotometryAutolearnInfo
    {
        public double CodeResolution { get; set; }
        public double LineSpeed { get; set; }  
    }
}
