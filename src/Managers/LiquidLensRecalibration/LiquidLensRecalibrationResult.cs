/*
 * The constructor fills Partial and Final, so a new result never starts with either part null.
 */
namespace Managers.LiquidLensRecalibration
{
    public class LiquidLensRecalibrationResult
    {
        public LiquidLensRecalibrationResult()
        {
            Partial = new LiquidLensRecalibrationPartialResult();
            Final = new LiquidLensRecalibrationFinalResult();
        }

        public LiquidLensRecalibrationPartialResult Partial { get; set; }
        public LiquidLensRecalibrationFinalResult Final { get; set; }
    }
}
