// Part of the device stand-in (see Program.cs): the codes in a served image, decoded with the
// served ZXing.Net; what the results and the code autolearn answer from.
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using NetworkServer.Thrift;
using ZXing;
using ZXing.Common;
using Image = NetworkServer.Thrift.Image;

namespace DeviceStandIn
{
    public partial class DeviceHandler
    {
        /// <summary>
        /// The codes found in the image, or in the part of it the region of interest covers (null:
        /// the whole image); their points are image coordinates.
        /// </summary>
        private static List<Result> decode(Image image, Roi roi)
        {
            if (image == null || image.RawData == null)
            {
                return new List<Result>();
            }
            int left = 0, top = 0, width = image.Width, height = image.Height;
            if (roi != null && roi.Width > 0 && roi.Height > 0)
            {
                left = System.Math.Max(0, roi.Left);
                top = System.Math.Max(0, roi.Top);
                width = System.Math.Min(roi.Width, image.Width - left);
                height = System.Math.Min(roi.Height, image.Height - top);
                if (width <= 0 || height <= 0)
                {
                    return new List<Result>();
                }
            }
            var raw = new byte[width * height];
            for (int y = 0; y < height; y++)
            {
                System.Array.Copy(image.RawData, (top + y) * image.Width + left, raw, y * width, width);
            }
            var reader = new BarcodeReaderGeneric { AutoRotate = true, Options = new DecodingOptions { TryHarder = true } };
            Result[] results = reader.DecodeMultiple(new RGBLuminanceSource(raw, width, height, RGBLuminanceSource.BitmapFormat.Gray8));
            if (results == null)
            {
                return new List<Result>();
            }
            foreach (Result result in results)
            {
                for (int i = 0; result.ResultPoints != null && i < result.ResultPoints.Length; i++)
                {
                    ResultPoint point = result.ResultPoints[i];
                    result.ResultPoints[i] = new ResultPoint(point.X + left, point.Y + top);
                }
            }
            return results.ToList();
        }

        /// <summary>
        /// The box of the points the decoder found of a code; null when it found none.
        /// </summary>
        private static RectangleF? bounds(Result code)
        {
            if (code.ResultPoints == null || code.ResultPoints.Length == 0)
            {
                return null;
            }
            float left = float.MaxValue, right = float.MinValue, top = float.MaxValue, bottom = float.MinValue;
            foreach (ResultPoint point in code.ResultPoints)
            {
                left = System.Math.Min(left, point.X);
                right = System.Math.Max(right, point.X);
                top = System.Math.Min(top, point.Y);
                bottom = System.Math.Max(bottom, point.Y);
            }
            return RectangleF.FromLTRB(left, top, right, bottom);
        }
    }
}
