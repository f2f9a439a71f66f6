// Part of the device stand-in (see Program.cs): images from the images folder, the RAM image
// buffer and the illuminators.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml;
using NetworkServer.Thrift;
using Image = NetworkServer.Thrift.Image;

namespace DeviceStandIn
{
    public partial class DeviceHandler
    {
        private static readonly string[] IMAGE_EXTENSIONS = { ".bmp", ".png", ".jpg", ".jpeg", ".gif", ".tif", ".tiff" };

        private readonly string _imagesFolder;
        private int _nextImage;
        private int _nextBufferFile;
        private Image _extraImage;
        private ResultResponse _extraImageResult;
        private Image _nextImageToBeAcquired;
        private int _ppi;

        #region Images and results

        /// <summary>
        /// The images of the images folder, one after the other, as 8-bit grey.
        /// </summary>
        public AcquireImageResult AcquireImage(int attIndex, short scalingFactor, short focusLine)
        {
            lock (this)
            {
                Image image = nextImage();
                if (image == null)
                {
                    return new AcquireImageResult { ReturnType = ReturnType.Failure };
                }
                // The image acquired last is the one results are asked on (GetResultOnExtraImage).
                _extraImage = image;
                return new AcquireImageResult
                {
                    ReturnType = ReturnType.Success,
                    Image = scale(image, scalingFactor),
                    ImagePpi = _ppi,
                    Fov = fov(image),
                    ImageFocusLine = focusLine < 0 ? null : line(image, focusLine)
                };
            }
        }

        /// <summary>
        /// The results of the cycle last run on the extra image, not collected yet (the PC restarts
        /// the offline processing each cycle of continuous offline); else one reading cycle on the
        /// next image (cycle, DeviceHandler.Results.cs).
        /// </summary>
        public ResultResponse GetResult(ResultRequest resultRequest)
        {
            lock (this)
            {
                ResultResponse processed = _extraImageResult;
                _extraImageResult = null;
                return processed ?? cycle(nextImage(), resultRequest, firstRecipe());
            }
        }

        public ResultResponse GetResultOnExtraImage(ResultRequest resultRequest, int attIndex, int decodingTimeout)
        {
            lock (this)
            {
                ResultResponse processed = cycle(_extraImage, resultRequest, attIndex);
                if (processed.ReturnType == ReturnType.OK)
                {
                    _extraImageResult = processed;
                }
                return processed;
            }
        }

        /// <summary>
        /// The results document of a reading cycle of the slave's running job.
        /// </summary>
        public byte[] GetResultSlave(string jobName, string netAddress)
        {
            return networkSlave(netAddress)?.GetResult(new ResultRequest { FocusLine = -1 }).Result ?? new byte[0];
        }

        public bool SetExtraImage(Image image)
        {
            lock (this)
            {
                _extraImage = image;
                return image != null;
            }
        }

        public GetExtraImageResult GetExtraImage(short scalingFactor)
        {
            lock (this)
            {
                if (_extraImage == null)
                {
                    return new GetExtraImageResult { ReturnType = ReturnType.Failure };
                }
                return new GetExtraImageResult { ReturnType = ReturnType.Success, Image = scale(_extraImage, scalingFactor) };
            }
        }

        public byte[] GetExtraImageLine(short focusLine)
        {
            lock (this)
            {
                return _extraImage == null ? new byte[0] : line(_extraImage, focusLine);
            }
        }

        public bool SetNextImageToBeAcquired(Image nextImage)
        {
            lock (this)
            {
                _nextImageToBeAcquired = nextImage;
                return nextImage != null;
            }
        }

        /// <summary>
        /// The RAM image buffer is the images folder.
        /// </summary>
        public int GetRamImageBufferFilesCount()
        {
            lock (this)
            {
                _nextBufferFile = 0;
                return imageFiles().Length;
            }
        }

        public RamImageBufferFile GetRamImageBufferNextFile()
        {
            lock (this)
            {
                string[] files = imageFiles();
                if (_nextBufferFile >= files.Length)
                {
                    return new RamImageBufferFile { Valid = false };
                }
                string file = files[_nextBufferFile++];
                return new RamImageBufferFile { Valid = true, FileName = Path.GetFileName(file), Image = File.ReadAllBytes(file) };
            }
        }

        /// <summary>
        /// The paramId of the running job's first image acquisition recipe.
        /// </summary>
        private int firstRecipe()
        {
            XmlDocument job = load(_currentJob);
            XmlElement recipe = job == null ? null : job.SelectSingleNode("//imageacquisitionrecipe[@paramId]") as XmlElement;
            int id;
            return recipe != null && int.TryParse(recipe.GetAttribute("paramId"), out id) ? id : 0;
        }

        private string[] imageFiles()
        {
            if (_imagesFolder == null || !Directory.Exists(_imagesFolder))
            {
                return new string[0];
            }
            return Directory.GetFiles(_imagesFolder)
                .Where(f => IMAGE_EXTENSIONS.Contains(Path.GetExtension(f).ToLowerInvariant()))
                .OrderBy(f => f)
                .ToArray();
        }

        /// <summary>
        /// The image given by SetNextImageToBeAcquired, else the next file of the images folder;
        /// the file's resolution is the image's ppi.
        /// </summary>
        private Image nextImage()
        {
            if (_nextImageToBeAcquired != null)
            {
                Image given = _nextImageToBeAcquired;
                _nextImageToBeAcquired = null;
                return given;
            }
            string[] files = imageFiles();
            if (files.Length == 0)
            {
                return null;
            }
            string file = files[_nextImage++ % files.Length];
            using (var bitmap = new Bitmap(file))
            {
                _ppi = (int)Math.Round(bitmap.HorizontalResolution);
                return grey(bitmap);
            }
        }

        private static Image grey(Bitmap bitmap)
        {
            var rect = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
            BitmapData data = bitmap.LockBits(rect, ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
            var bgr = new byte[data.Stride * bitmap.Height];
            Marshal.Copy(data.Scan0, bgr, 0, bgr.Length);
            bitmap.UnlockBits(data);
            var raw = new byte[bitmap.Width * bitmap.Height];
            for (int y = 0; y < bitmap.Height; y++)
            {
                for (int x = 0; x < bitmap.Width; x++)
                {
                    int p = y * data.Stride + x * 3;
                    raw[y * bitmap.Width + x] = (byte)((bgr[p] * 114 + bgr[p + 1] * 587 + bgr[p + 2] * 299) / 1000);
                }
            }
            return new Image { Width = bitmap.Width, Height = bitmap.Height, RawData = raw };
        }

        /// <summary>
        /// The image at scalingFactor percent of its size (nearest pixel); 100 or more keeps it.
        /// </summary>
        private static Image scale(Image image, short scalingFactor)
        {
            if (scalingFactor <= 0 || scalingFactor >= 100)
            {
                return image;
            }
            int width = Math.Max(1, image.Width * scalingFactor / 100);
            int height = Math.Max(1, image.Height * scalingFactor / 100);
            var raw = new byte[width * height];
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    raw[y * width + x] = image.RawData[(y * image.Height / height) * image.Width + x * image.Width / width];
                }
            }
            return new Image { Width = width, Height = height, RawData = raw };
        }

        private static byte[] line(Image image, short row)
        {
            if (row < 0 || row >= image.Height)
            {
                return new byte[0];
            }
            return image.RawData.Skip(row * image.Width).Take(image.Width).ToArray();
        }

        private FovInfo fov(Image image)
        {
            if (_ppi <= 0)
            {
                return new FovInfo { WidthMm = 0, HeightMm = 0 };
            }
            return new FovInfo { WidthMm = (int)(image.Width * 25.4 / _ppi), HeightMm = (int)(image.Height * 25.4 / _ppi) };
        }

        #endregion

        #region Illuminators

        /// <summary>
        /// The illuminators a user may choose are "" (none) and those of the Illuminators=a;b line
        /// of ConfigFile.cfg.
        /// </summary>
        public IlluminatorInfo GetIlluminatorInfo()
        {
            lock (this)
            {
                string path = Path.Combine(_dataFolder, ILLUMINATOR_FILE);
                return new IlluminatorInfo
                {
                    CurrentIlluminator = File.Exists(path) ? File.ReadAllText(path) : "",
                    AvailableUserIlluminatorsPN = illuminators().Prepend("").Select(pn => new IlluminatorPNDescriptor { IlluminatorPN = pn }).ToList()
                };
            }
        }

        /// <summary>
        /// Where no slave is, no illuminator and none to choose.
        /// </summary>
        public IlluminatorInfo GetIlluminatorInfoSlave(string netAddress)
        {
            return networkSlave(netAddress)?.GetIlluminatorInfo() ?? new IlluminatorInfo { CurrentIlluminator = "", AvailableUserIlluminatorsPN = new List<IlluminatorPNDescriptor>() };
        }

        public bool SetUserIlluminator(string illuminatorPartNumberString)
        {
            lock (this)
            {
                if (illuminatorPartNumberString != "" && !illuminators().Contains(illuminatorPartNumberString))
                {
                    return false;
                }
                File.WriteAllText(Path.Combine(_dataFolder, ILLUMINATOR_FILE), illuminatorPartNumberString);
                return true;
            }
        }

        public bool SetUserIlluminatorSlave(string illuminatorPartNumberString, string netAddress)
        {
            return networkSlave(netAddress)?.SetUserIlluminator(illuminatorPartNumberString) ?? false;
        }

        private string[] illuminators()
        {
            return configuration("Illuminators", "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
        }

        #endregion

        #region Calibration of a slave

        public PackTrackCalibrationInfo GetLastPackTrackCalibrationInfoSlave(string netAddress)
        {
            return networkSlave(netAddress)?.GetLastPackTrackCalibrationInfo() ?? new PackTrackCalibrationInfo { Calibrated = false };
        }

        #endregion
    }
}
