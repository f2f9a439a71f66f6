using System.IO;

namespace Managers
{
    /// <summary>
    /// FinalImage is internal, so it does not appear through IFocusAutolearnResult.
    /// </summary>
    class FocusAutolearnResult : IFocusAutolearnResult
    {
        public IImageInfo ImageInfoData { get; set; }

        public bool CalibratedWithTestChart { get; set; }

        public int ReadingDistanceMm { get; set; }

        internal MemoryStream FinalImage { get; set; }
    }
}
