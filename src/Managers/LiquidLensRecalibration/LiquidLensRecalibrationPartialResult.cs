/*
 * Pairs a reading distance with a perceived reading distance, both as whole millimetres.
 */
namespace Managers.LiquidLensRecalibration
{
    public class LiquidLensRecalibrationPartialResult
    {
        public int ReadingDistanceMm { get; set; }
        public int PerceivedReadingDistanceMm { get; set; }
    }
}
