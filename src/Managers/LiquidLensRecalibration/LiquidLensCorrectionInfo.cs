namespace Managers.LiquidLensRecalibration
{
    using System;

    /// <summary>
    /// Class <see cref="LiquidLensCorrectionInfo"/>.
    /// </summary>
    public class LiquidLensCorrectionInfo
    {
        /// <summary>
        /// Gets or sets CurrentCorrection.
        /// </summary>
        public Int32 CurrentCorrection { get; set; }

        /// <summary>
        /// Gets or sets MinCorrection.
        /// </summary>
        public Int32 MinCorrection { get; set; }

        /// <summary>
        /// Gets or sets MaxCorrection.
        /// </summary>
        public Int32 MaxCorrection { get; set; }
    }
}
