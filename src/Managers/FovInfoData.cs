namespace Managers
{
    /// <summary>
    /// Field of view of an image, in millimetres.
    /// </summary>
    public class FovInfoData : IFovInfoData
    {
        public int WidthMm { get; set; }
        public int HeightMm { get; set; }
    }
}
