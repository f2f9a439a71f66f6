namespace Managers.LiquidLensRecalibration
{
    using System;

    /// <summary>
    /// Class <see cref="LiquidLensRecalibrationFinalResult"/>.
    /// </summary>
    public class LiquidLensRecalibrationFinalResult
    {
        /// <summary>
        /// Gets or sets ReadingDistanceSd.
        /// </summary>
        public Double ReadingDistanceSd { get; set; }

        /// <summary>
        /// Gets or sets PerceivedReadingDistanceSd.
        /// </summary>
        public Double PerceivedReadingDistanceSd { get; set; }

        /// <summary>
        /// Gets or sets ReadingDistanceAfterRecalibrationSd.
        /// </summary>
        public Double ReadingDistanceAfterRecalibrationSd { get; set; }
    }
}
