namespace Managers
{
    /// <summary>
    /// What the device reports about an acquired image.
    /// </summary>
    public class ImageInfo : IImageInfo
    {
        public int Ppi { get; set; }
        public IFovInfoData FovInfo { get; set; }
        public decimal FrameRateSeconds { get; set; }
        public int ProcessingTimeMs { get; set; }
    }
}
