// Part of the device stand-in (see Program.cs): the image autolearns (photometry, focus) and the
// resolution autolearn (PPI), answered from the image served and the running job. Photometry sets
// exposure and gain so the image's mean grey level comes to mid grey; focus reports how sharp the
// image's edges are; the resolution comes from a test chart in the image: a QR code whose text
// gives its module size in millimetres (e.g. "0.5 mm").
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using NetworkServer.Thrift;
using ZXing;
using Image = NetworkServer.Thrift.Image;

namespace DeviceStandIn
{
    public partial class DeviceHandler
    {
        private const double MID_GREY = 128;

        /// <summary>
        /// The job schema's limits of exposuretime (us) and gain.
        /// </summary>
        private const int MIN_EXPOSURE = 10;
        private const int MAX_GAIN = 16;

        private static readonly Regex CHART_MODULE = new Regex(@"(\d+(?:\.\d+)?)\s*mm", RegexOptions.IgnoreCase);

        /// <summary>
        /// The images an image autolearn still shows before its result, and its result (null:
        /// none is running).
        /// </summary>
        private readonly Queue<Image> _autolearnFrames = new Queue<Image>();
        private PhotometryAutolearnResult _photometryResult;
        private FocusAutolearnResult _focusResult;
        private Image _autolearnImage;

        #region Photometry

        /// <summary>
        /// The next image is taken at the recipe's exposure and gain; the grey level grows with
        /// their product, so the product that brings the mean to mid grey is the result, exposure
        /// first (up to maxExposureTime), then gain. It is not optimum past the limits.
        /// </summary>
        public ReturnType StartPhotometryAutolearn(int iarId, int maxExposureTime)
        {
            lock (this)
            {
                XmlDocument job = load(_currentJob);
                XmlNode region = job == null ? null : job.SelectSingleNode("//imageacquisitionrecipe[@paramId='" + iarId + "']/croppingregion");
                Image image = region == null ? null : nextImage();
                if (image == null)
                {
                    return ReturnType.Failure;
                }
                double exposure = int.Parse(region.SelectSingleNode("exposuretime/value").InnerText);
                double gain = int.Parse(region.SelectSingleNode("gain/value").InnerText);
                double light = exposure * gain * MID_GREY / Math.Max(1, image.RawData.Average(b => (double)b));
                int newGain = (int)Math.Min(MAX_GAIN, Math.Max(1, Math.Ceiling(light / maxExposureTime)));
                int newExposure = (int)Math.Round(Math.Min(maxExposureTime, light / newGain));
                bool optimum = newExposure >= MIN_EXPOSURE && light <= (double)maxExposureTime * MAX_GAIN;
                newExposure = Math.Max(MIN_EXPOSURE, newExposure);
                double factor = newExposure * newGain / (exposure * gain);

                // Two frames on the way, then the image at the result.
                startFrames(brighter(image, Math.Pow(factor, 1 / 3.0)), brighter(image, Math.Pow(factor, 2 / 3.0)));
                _autolearnImage = brighter(image, factor);
                _photometryResult = new PhotometryAutolearnResult
                {
                    ReturnType = optimum ? ReturnType.Completed : ReturnType.Acquiring,
                    ExposureTime = newExposure,
                    Gain = newGain,
                    GainIncreasing = int.Parse(region.SelectSingleNode("gainincreasing/value").InnerText),
                    ImagePpi = _ppi,
                    Fov = fov(image)
                };
                return ReturnType.Success;
            }
        }

        public IARAutolearnPartialResult GetNextPhotometryAutolearnPartialResult(short scalingFactor, short focusLine)
        {
            lock (this)
            {
                IARAutolearnPartialResult partial = nextFrame(_photometryResult, scalingFactor);
                partial.ImageFocusLine = partial.ImageResult == null || focusLine < 0 ? null : line(partial.ImageResult, focusLine);
                return partial;
            }
        }

        public ReturnType StopPhotometryAutolearn()
        {
            lock (this)
            {
                _autolearnFrames.Clear();
                _photometryResult = null;
                return ReturnType.Success;
            }
        }

        public PhotometryAutolearnResult GetPhotometryAutolearnResult(short scalingFactor, short focusLine)
        {
            lock (this)
            {
                if (_photometryResult == null)
                {
                    return new PhotometryAutolearnResult { ReturnType = ReturnType.Failure };
                }
                _photometryResult.ImageResult = scale(_autolearnImage, scalingFactor);
                _photometryResult.ImageFocusLine = focusLine < 0 ? null : line(_autolearnImage, focusLine);
                return _photometryResult;
            }
        }

        #endregion

        #region Focus

        /// <summary>
        /// The focus level is the next image's sharpness; a test chart in it gives the resolution
        /// (else the image's own).
        /// </summary>
        public ReturnType StartFocusAutolearn(int iarId)
        {
            lock (this)
            {
                Image image = nextImage();
                if (image == null)
                {
                    return ReturnType.Failure;
                }
                int chartPpi = testChartPpi(image);
                int ppi = chartPpi > 0 ? chartPpi : _ppi;
                startFrames(image);
                _autolearnImage = image;
                _focusResult = new FocusAutolearnResult
                {
                    ReturnType = ReturnType.AutoLearnFinished,
                    FocusLevel = sharpness(image),
                    CalibratedWithTestChart = chartPpi > 0,
                    ImagePpi = ppi,
                    Fov = ppi <= 0 ? new FovInfo() : new FovInfo { WidthMm = (int)(image.Width * 25.4 / ppi), HeightMm = (int)(image.Height * 25.4 / ppi) }
                };
                return ReturnType.Success;
            }
        }

        public IARAutolearnPartialResult GetNextFocusAutolearnPartialResult(short scalingFactor)
        {
            lock (this)
            {
                return nextFrame(_focusResult, scalingFactor);
            }
        }

        public ReturnType StopFocusAutolearn()
        {
            lock (this)
            {
                _autolearnFrames.Clear();
                _focusResult = null;
                return ReturnType.Success;
            }
        }

        public FocusAutolearnResult GetFocusAutolearnResult(short scalingFactor)
        {
            lock (this)
            {
                if (_focusResult == null)
                {
                    return new FocusAutolearnResult { ReturnType = ReturnType.Failure };
                }
                _focusResult.ImageResult = scale(_autolearnImage, scalingFactor);
                return _focusResult;
            }
        }

        #endregion

        #region Resolution

        /// <summary>
        /// The resolution of the extra image, from the test chart in it.
        /// </summary>
        public PpiAutolearnReturn RunPpiAutolearn()
        {
            lock (this)
            {
                if (_extraImage == null)
                {
                    return new PpiAutolearnReturn { Result = PpiAutolearnResult.ExtraImageMissing };
                }
                int ppi = testChartPpi(_extraImage);
                return ppi > 0 ? new PpiAutolearnReturn { Result = PpiAutolearnResult.Ok, ImagePPi = ppi }
                    : new PpiAutolearnReturn { Result = PpiAutolearnResult.TextChartNotFound };
            }
        }

        /// <summary>
        /// Pixels per inch of the first test chart found: a QR code whose text gives its module
        /// size in mm. Its top-left finder pattern is seven modules wide along the code's top
        /// edge; 0 without a chart.
        /// </summary>
        private static int testChartPpi(Image image)
        {
            int threshold = (image.RawData.Min() + image.RawData.Max()) / 2;
            // No lambda names a ZXing type: the stand-in runs where ZXing.Net is not installed
            // until codes are decoded.
            foreach (Result code in decode(image, null))
            {
                Match module = CHART_MODULE.Match(code.Text);
                if (code.BarcodeFormat != BarcodeFormat.QR_CODE || code.ResultPoints.Length < 3 || !module.Success)
                {
                    continue;
                }
                ResultPoint topLeft = code.ResultPoints[1], topRight = code.ResultPoints[2];
                double dx = topRight.X - topLeft.X, dy = topRight.Y - topLeft.Y, length = Math.Sqrt(dx * dx + dy * dy);
                int span = -1;
                foreach (int side in new[] { -1, 1 })
                {
                    // From the centre over the dark centre, the light ring and the dark ring.
                    int t = 0;
                    foreach (bool dark in new[] { true, false, true })
                    {
                        while (t < length && isDark(image, topLeft.X + side * t * dx / length, topLeft.Y + side * t * dy / length, threshold) == dark)
                        {
                            t++;
                        }
                    }
                    span += t;
                }
                double millimetres = double.Parse(module.Groups[1].Value, CultureInfo.InvariantCulture);
                return (int)Math.Round(span / 7.0 * 25.4 / millimetres);
            }
            return 0;
        }

        private static bool isDark(Image image, double x, double y, int threshold)
        {
            int column = (int)Math.Round(x), row = (int)Math.Round(y);
            return column >= 0 && row >= 0 && column < image.Width && row < image.Height && image.RawData[row * image.Width + column] < threshold;
        }

        #endregion

        #region Image measures

        /// <summary>
        /// How steep the image's edges are, 0 to 100: along each row, where three pixel steps rise
        /// by a quarter of the image's contrast or more, the share of that rise its steepest step
        /// takes, from a third (a ramp) to all of it (a sharp edge).
        /// </summary>
        private static int sharpness(Image image)
        {
            byte[] p = image.RawData;
            int least = Math.Max(1, (p.Max() - p.Min()) / 4);
            double shares = 0;
            int edges = 0;
            for (int row = 0; row < image.Height; row++)
            {
                for (int i = row * image.Width + 1; i + 2 < (row + 1) * image.Width; i++)
                {
                    int rise = Math.Abs(p[i + 2] - p[i - 1]);
                    if (rise >= least)
                    {
                        int steepest = Math.Max(Math.Abs(p[i] - p[i - 1]), Math.Max(Math.Abs(p[i + 1] - p[i]), Math.Abs(p[i + 2] - p[i + 1])));
                        shares += Math.Min(1.0, (double)steepest / rise);
                        edges++;
                    }
                }
            }
            return edges == 0 ? 0 : (int)Math.Round(Math.Max(0, shares / edges - 1 / 3.0) * 150);
        }

        /// <summary>
        /// The image with every grey level times factor (at most white).
        /// </summary>
        private static Image brighter(Image image, double factor)
        {
            return new Image { Width = image.Width, Height = image.Height, RawData = image.RawData.Select(b => (byte)Math.Min(255, Math.Round(b * factor))).ToArray() };
        }

        private void startFrames(params Image[] frames)
        {
            _autolearnFrames.Clear();
            foreach (Image frame in frames)
            {
                _autolearnFrames.Enqueue(frame);
            }
        }

        /// <summary>
        /// The next frame of the running image autolearn (Success), then Finished; Cancelled when
        /// none runs.
        /// </summary>
        private IARAutolearnPartialResult nextFrame(object result, short scalingFactor)
        {
            if (result == null)
            {
                return new IARAutolearnPartialResult { ReturnType = ReturnType.Cancelled };
            }
            if (_autolearnFrames.Count == 0)
            {
                return new IARAutolearnPartialResult { ReturnType = ReturnType.Finished };
            }
            return new IARAutolearnPartialResult { ReturnType = ReturnType.Success, ImageResult = scale(_autolearnFrames.Dequeue(), scalingFactor) };
        }

        #endregion
    }
}
