// Part of the device stand-in (see Program.cs): the liquid lens. The device has one when the
// HardwareInfo.xml it serves says lensetype 0 (automated adjust); it then reports LqlRecalibration.
// The recalibration sweeps the lens correction from its minimum to its maximum, one step per served
// image (the image the lens gives at that correction), measures the sharpness of each in the
// recalibration region and takes the correction of the sharpest; that correction, for the focus
// level of the recipe, goes into the temporary correction table. The temporary and the permanent
// tables are files of the data folder, one focuslevel=millivolts line per level.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml;
using NetworkServer.Thrift;
using Image = NetworkServer.Thrift.Image;

namespace DeviceStandIn
{
    public partial class DeviceHandler
    {
        private const string LQL_TEMPORARY_FILE = "LqlCorrectionTemporary.txt";
        private const string LQL_PERMANENT_FILE = "LqlCorrection.txt";

        /// <summary>
        /// The recalibration running: the recipe's focus level, then per step done its correction
        /// and sharpness.
        /// </summary>
        private int _lqlFocusLevel = -1;
        private readonly List<int> _lqlCorrections = new List<int>();
        private readonly List<double> _lqlSharpness = new List<double>();

        /// <summary>
        /// The middle of the served images, half their width and height.
        /// </summary>
        public Roi GetLqlRecalibrationRoi()
        {
            lock (this)
            {
                string[] files = imageFiles();
                if (files.Length == 0)
                {
                    return new Roi();
                }
                using (var bitmap = new Bitmap(files[0]))
                {
                    return lqlRoi(bitmap.Width, bitmap.Height);
                }
            }
        }

        /// <summary>
        /// The lens range, in millivolts: LqlMinCorrection= and LqlMaxCorrection= of ConfigFile.cfg.
        /// </summary>
        public MinMaxLqlCorrection GetMinMaxLqlCorrection()
        {
            return new MinMaxLqlCorrection
            {
                MinCorrection = int.Parse(configuration("LqlMinCorrection", "-1000")),
                MaxCorrection = int.Parse(configuration("LqlMaxCorrection", "1000"))
            };
        }

        public bool StartLqlRecalibration(int iarId)
        {
            lock (this)
            {
                _lqlCorrections.Clear();
                _lqlSharpness.Clear();
                _lqlFocusLevel = imageFiles().Length == 0 ? -1 : focusLevel(iarId);
                return _lqlFocusLevel >= 0;
            }
        }

        /// <summary>
        /// Each call is one step of the sweep, with its image; the call after the last step
        /// finishes. The distances are the lens's at the recipe's focus level: perceived without
        /// correction, read with the correction found; their spreads are the sharpness-weighted
        /// spreads of the sweep's distances around each, and around their mean.
        /// </summary>
        public LqlRecalibrationResult GetLqlRecalibrationResult(short scalingFactor)
        {
            lock (this)
            {
                string[] files = imageFiles();
                if (_lqlFocusLevel < 0 || files.Length == 0)
                {
                    return new LqlRecalibrationResult { Status = LqlRecalibrationStatus.ErrorOccurred };
                }
                MinMaxLqlCorrection range = GetMinMaxLqlCorrection();
                int step = _lqlSharpness.Count;
                if (step < files.Length)
                {
                    Image image;
                    using (var bitmap = new Bitmap(files[step]))
                    {
                        image = grey(bitmap);
                    }
                    _lqlCorrections.Add(files.Length == 1 ? 0 : range.MinCorrection + (range.MaxCorrection - range.MinCorrection) * step / (files.Length - 1));
                    _lqlSharpness.Add(regionSharpness(image));
                    return new LqlRecalibrationResult { Status = LqlRecalibrationStatus.InProgress, ImageResult = scale(image, scalingFactor) };
                }

                int level = _lqlFocusLevel;
                _lqlFocusLevel = -1;
                double total = _lqlSharpness.Sum();
                if (total <= 0)
                {
                    // Nothing in the region to focus on.
                    return new LqlRecalibrationResult { Status = LqlRecalibrationStatus.ErrorOccurred };
                }
                int correction = _lqlCorrections[_lqlSharpness.IndexOf(_lqlSharpness.Max())];
                writeLqlCorrection(level, correction);
                double[] distances = _lqlCorrections.Select(c => lensDistance(level, c)).ToArray();
                Func<double, double> spread = around => Math.Sqrt(distances.Select((d, i) => _lqlSharpness[i] / total * (d - around) * (d - around)).Sum());
                double perceived = lensDistance(level, 0);
                double read = lensDistance(level, correction);
                return new LqlRecalibrationResult
                {
                    Status = LqlRecalibrationStatus.Finished,
                    PerceivedReadingDistanceMm = (int)Math.Round(perceived),
                    ReadingDistanceMm = (int)Math.Round(read),
                    ReadingDistanceSd = spread(perceived),
                    PerceivedReadingDistanceSd = spread(distances.Select((d, i) => _lqlSharpness[i] / total * d).Sum()),
                    ReadingDistanceAfterRecalibrationSd = spread(read)
                };
            }
        }

        public bool StopLqlRecalibration()
        {
            lock (this)
            {
                _lqlFocusLevel = -1;
                return true;
            }
        }

        /// <summary>
        /// The correction for the focus level of the running job's first recipe.
        /// </summary>
        public bool SetTemporaryLqlCorrection(int milliVolt)
        {
            lock (this)
            {
                MinMaxLqlCorrection range = GetMinMaxLqlCorrection();
                int level = focusLevel(firstRecipe());
                if (level < 0 || milliVolt < range.MinCorrection || milliVolt > range.MaxCorrection)
                {
                    return false;
                }
                writeLqlCorrection(level, milliVolt);
                return true;
            }
        }

        public bool IsPermanentLqlCorrectionTablePresent()
        {
            lock (this)
            {
                return File.Exists(Path.Combine(_dataFolder, LQL_PERMANENT_FILE));
            }
        }

        public bool ClearPermanentLqlCorrectionTable()
        {
            lock (this)
            {
                File.Delete(Path.Combine(_dataFolder, LQL_PERMANENT_FILE));
                return true;
            }
        }

        public bool SaveTemporaryLqlCorrectionTable()
        {
            lock (this)
            {
                string temporary = Path.Combine(_dataFolder, LQL_TEMPORARY_FILE);
                if (!File.Exists(temporary))
                {
                    return false;
                }
                File.Copy(temporary, Path.Combine(_dataFolder, LQL_PERMANENT_FILE), true);
                File.Delete(temporary);
                return true;
            }
        }

        public bool CancelTemporaryLqlCorrectionTable()
        {
            lock (this)
            {
                File.Delete(Path.Combine(_dataFolder, LQL_TEMPORARY_FILE));
                return true;
            }
        }

        private bool hasLiquidLens()
        {
            string path = templatePath("HardwareInfo.xml");
            if (path == null)
            {
                return false;
            }
            var hardwareInfo = new XmlDocument();
            hardwareInfo.Load(path);
            XmlNode lens = hardwareInfo.SelectSingleNode("/hardwareInfo/lensetype/value");
            return lens != null && lens.InnerText.Trim() == "0";
        }

        /// <summary>
        /// The focuslevel (0 to 100) of a recipe of the running job; -1 when it has none.
        /// </summary>
        private int focusLevel(int iarId)
        {
            XmlNode level = selectInJob(load(_currentJob), "//imageacquisitionrecipe[@paramId='" + iarId + "']/focuslevel/value");
            int value;
            return level != null && int.TryParse(level.InnerText.Trim(), out value) ? value : -1;
        }

        /// <summary>
        /// The distance in mm the lens focuses at: 1 dioptre plus one per 10 focus levels, plus
        /// one per 1000 mV of correction.
        /// </summary>
        private static double lensDistance(int focusLevel, int milliVolt)
        {
            return 1000.0 / Math.Max(0.1, 1 + focusLevel / 10.0 + milliVolt / 1000.0);
        }

        private static Roi lqlRoi(int width, int height)
        {
            return new Roi { Left = width / 4, Top = height / 4, Width = width / 2, Height = height / 2 };
        }

        /// <summary>
        /// The mean squared difference between neighbouring pixels in the recalibration region.
        /// </summary>
        private static double regionSharpness(Image image)
        {
            Roi roi = lqlRoi(image.Width, image.Height);
            double sum = 0;
            int count = 0;
            for (int y = roi.Top; y < roi.Top + roi.Height - 1; y++)
            {
                for (int x = roi.Left; x < roi.Left + roi.Width - 1; x++)
                {
                    int p = y * image.Width + x;
                    int dx = image.RawData[p + 1] - image.RawData[p];
                    int dy = image.RawData[p + image.Width] - image.RawData[p];
                    sum += dx * dx + dy * dy;
                    count++;
                }
            }
            return count == 0 ? 0 : sum / count;
        }

        /// <summary>
        /// The temporary table (the permanent one until it is changed) with the level's correction.
        /// </summary>
        private void writeLqlCorrection(int focusLevel, int milliVolt)
        {
            string temporary = Path.Combine(_dataFolder, LQL_TEMPORARY_FILE);
            string permanent = Path.Combine(_dataFolder, LQL_PERMANENT_FILE);
            string current = File.Exists(temporary) ? temporary : permanent;
            var table = new SortedDictionary<int, int>();
            foreach (KeyValuePair<string, string> entry in keyValues(current))
            {
                table[int.Parse(entry.Key)] = int.Parse(entry.Value);
            }
            table[focusLevel] = milliVolt;
            File.WriteAllLines(temporary, table.Select(entry => entry.Key + "=" + entry.Value));
        }
    }
}
