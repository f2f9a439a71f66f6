using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Effects;

namespace Common.Helpers
{
    /// <summary>
    /// Static helpers that save, combine, rotate, crop, decode and pad WPF bitmaps. Each method
    /// builds new bitmap objects and leaves its input bitmap as it was.
    /// </summary>
    public static class ImageTools
    {
        #region Save

        public static void SaveImageAsBitmap(BitmapSource source, string fileName)
        {
            // The encoder type is handed over as a Type and built by Activator, so any
            // BitmapEncoder subclass with a public parameterless constructor works here.
            saveImageToFile(typeof(BmpBitmapEncoder), source, fileName);
        }

        public static MemoryStream GetImageAsBitmapMemoryStream(BitmapSource source)
        {
            return saveImageToMemoryStream(typeof(BmpBitmapEncoder), source);
        }

        public static void SaveImageAsTiff(BitmapSource source, string fileName)
        {
            saveImageToFile(typeof(TiffBitmapEncoder), source, fileName);
        }

        public static void SaveImageAsJpeg(BitmapSource source, string fileName)
        {
            saveImageToFile(typeof(JpegBitmapEncoder), source, fileName);
        }

        public static void SaveImageAsGif(BitmapSource source, string fileName)
        {
            saveImageToFile(typeof(GifBitmapEncoder), source, fileName);
        }

        #endregion

        /// <summary>
        /// Combines multiple images using a canvas as the parent panel.
        /// </summary>
        /// <param name="sources">A dictionary containing the sources along with their location.</param>
        /// <returns>The combined image source.  Throws an exception if there was an error.</returns>
        public static ImageSource CombineImage(IDictionary<Point, BitmapSource> sources)
        {
            // The output size is the farthest right and bottom edge of any placed image. Example:
            // an image 100 wide at X=50 gives a width of 150. An empty dictionary makes Max throw.
            var maxWidth = sources.Max(s => s.Key.X + s.Value.Width);
            var maxHeight = sources.Max(s => s.Key.Y + s.Value.Height);
            // Only the DPI of the last image enumerated is kept, so the result takes its DPI from
            // that image alone.
            var dpiX = 0.0;
            var dpiY = 0.0;

            var canvas = new Canvas();
            foreach (var source in sources)
            {
                // Stretch.None keeps each image at its natural size, so the Canvas offsets line up
                // with the measured extents.
                var child = new Image
                                {
                                    Source = source.Value,
                                    Stretch = Stretch.None
                                };

                canvas.Children.Add(child);

                Canvas.SetLeft(child, source.Key.X);
                Canvas.SetTop(child, source.Key.Y);

                dpiX = source.Value.DpiX;
                dpiY = source.Value.DpiY;
            }

            // The magic here is to render the canvas to a bitmap
            canvas.Arrange(new Rect(new Size(maxWidth, maxHeight)));

            // Convert.ToInt32 rounds to the nearest integer, and halves go to the even number, so
            // a fractional extent can gain or lose a pixel.
            var rtb = new RenderTargetBitmap(Convert.ToInt32(maxWidth * dpiX / 96), Convert.ToInt32(maxHeight * dpiY / 96), dpiX, dpiY, PixelFormats.Default);
            rtb.Render(canvas);

            return rtb;
        }

        public static ImageSource RotateImage(BitmapSource source, double angle)
        {
            // BeginInit and EndInit must bracket the property assignments, because a
            // TransformedBitmap cannot be changed after EndInit.
            var transformedBitmap = new TransformedBitmap();

            transformedBitmap.BeginInit();

            transformedBitmap.Source = source;
            transformedBitmap.Transform = new RotateTransform(angle);

            transformedBitmap.EndInit();

            return transformedBitmap;
        }

        /// <summary>
        /// Used to grab an inner rectangle (rotated) using another (unrotated)
        /// </summary>
        /// <param name="source"></param>
        /// <param name="rect"></param>
        /// <param name="angle"></param>
        /// <returns></returns>
        public static ImageSource RotateAndCrop(BitmapSource source, Int32Rect rect, double angle)
        {
            // Integer division drops the half pixel of an odd size. A rect at X=10 with Width=5
            // gives a centre X of 12, not 12.5.
            var centerPoint = new Point(rect.X + (rect.Width / 2), rect.Y + (rect.Height / 2));
            return rotateAndCrop(source, centerPoint, rect.Width, rect.Height, angle);

        }

        private static BitmapSource rotateAndCrop(
                BitmapSource source,
                Point centerPoint,
                double width,
                double height,
                double rotationAngle)
        {
            var dpix = source.DpiX;
            var dpiy = source.DpiY;

            // This turns pixel coordinates into 96-DPI device-independent units, because the
            // visual tree lays out in those units. Example: pixel 300 at 192 DPI becomes 150.
            var cornerX = centerPoint.X / dpix * 96;
            var cornerY = centerPoint.Y / dpiy * 96;

            //--  These five lines are required because the visual system ignores
            //--  the dpi on the image when rendering to the visual..
            var width2 = (int)Math.Round(width, 0);
            var height2 = (int)Math.Round(height, 0);

            var drectWidth = (width2 / dpix) * 96;
            var drectHeight = (height2 / dpiy) * 96;
            //--  End

            var xform1 = new RotateTransform();
            xform1.CenterX = cornerX;
            xform1.CenterY = cornerY;
            // The rotation is inverted so the rotated crop region lands axis-aligned on the
            // output.
            xform1.Angle = rotationAngle * -1;

            var xform2 = new TranslateTransform();
            // This shifts the rotated image so the crop centre sits at the middle of the output
            // rectangle.
            xform2.X = -1 * (cornerX - (drectWidth / 2));
            xform2.Y = -1 * (cornerY - (drectHeight / 2));

            // Order matters. The rotation about the crop centre is applied first and the
            // translation second. Reversing them would move the pivot.
            var xform3 = new TransformGroup();
            xform3.Children.Add(xform1);
            xform3.Children.Add(xform2);

            var image = new Image();
            image.Stretch = Stretch.None;
            image.Source = source;
            image.RenderTransform = xform3;

            var canvas = new Canvas();
            canvas.Children.Add(image);

            // The magic here is to render the canvas to a bitmap
            canvas.Arrange(new Rect(0, 0, source.PixelWidth, source.PixelHeight));
            // Using the source DPI here keeps the pixel scale consistent with the unit conversion
            // above.
            var rtb = new RenderTargetBitmap(width2, height2, dpix, dpiy, PixelFormats.Default);
            rtb.Render(canvas);

            return rtb;
        }


        /// <summary>
        /// Used to crop images based on a rectangle that is represented in the image pixels
        /// </summary>
        /// <param name="source"></param>
        /// <param name="rect"></param>
        /// <returns></returns>
        public static ImageSource CropImage(BitmapSource source, Int32Rect rect)
        {
            var croppedImage = new CroppedBitmap();

            croppedImage.BeginInit();
            croppedImage.Source = source;
            // SourceRect is in source pixels. A rect outside the image bounds makes EndInit throw.
            croppedImage.SourceRect = rect;

            croppedImage.EndInit();
            return croppedImage;
        }

        /// <summary>
        /// Converts a memory stream containing the output of a bmp to a bitmap image
        /// </summary>
        /// <param name="bitmapStream"></param>
        /// <returns></returns>
        public static BitmapSource BitmapSourceToBitmapImage(MemoryStream bitmapStream)
        {
            // The bytes are copied into a fresh stream, so the decoded bitmap does not depend on
            // the caller's stream position or its later changes.
            var bitmapBytes = bitmapStream.ToArray();
            return Utilities.ImagesUtilities.GetImageAsBitmapSource(new MemoryStream(bitmapBytes) { Position = 0 });
        }

        /// <summary>
        /// Converts a memory stream containing the output of a bmp (any format) to a bitmap image
        /// Only use this if the image are coming from the image buffer, not from a local terrain file (terrain files are synced differently).
        /// </summary>
        /// <param name="anyFormatStream"></param>
        /// <returns></returns>

        public static BitmapSource BitmapSourceToBitmapImageForImageBuffer(MemoryStream anyFormatStream)
        {
            //Seek to the beginning of the memory stream
            anyFormatStream.Seek(0, SeekOrigin.Begin);


            // With the default cache option the decoder may still need StreamSource after EndInit,
            // so the caller must keep the stream open.
            var image = new BitmapImage();
            image.BeginInit();
            image.CacheOption = BitmapCacheOption.Default;
            image.StreamSource = anyFormatStream;
            image.EndInit();
            // Freezing lets the image be used on threads other than the one that created it.
            image.Freeze();

            return image;
        }

        public static BitmapSource BitmapSourceToResizedBitmapImageForImageBuffer(MemoryStream anyFormatStream, int maxWidth)
        {
            //Seek to the beginning of the memory stream
            anyFormatStream.Seek(0, SeekOrigin.Begin);


            var image = new BitmapImage();
            image.BeginInit();
            image.CacheOption = BitmapCacheOption.Default;
            image.StreamSource = anyFormatStream;
            // Only the width is set, so the decoder keeps the aspect ratio when it computes the
            // height.
            image.DecodePixelWidth = maxWidth;
            image.EndInit();
            image.Freeze();



            // The downscaled image is re-encoded as BMP and decoded again, so the result holds
            // pixels at the reduced size rather than wrapping the first decode.
            MemoryStream outStream = new MemoryStream();
            BitmapEncoder enc = new BmpBitmapEncoder();
            enc.Frames.Add(BitmapFrame.Create(image));
            enc.Save(outStream);

            outStream.Seek(0, SeekOrigin.Begin);
            var image2 = new BitmapImage();
            image2.BeginInit();

            image2.StreamSource = outStream;
            image2.EndInit();
            image2.Freeze();

            return image2;
        }

        #region Private Methods

        private static void saveImageToFile(Type bitmapEncoder, BitmapSource source, string fileName)
        {
            // FileMode.Create overwrites any existing file of the same name.
            using (Stream stream = new FileStream(fileName, FileMode.Create))
            {
                saveImageToStream(bitmapEncoder, source, stream);
            }
        }

        private static MemoryStream saveImageToMemoryStream(Type bitmapEncoder, BitmapSource source)
        {
            MemoryStream memoryStream = new MemoryStream();
            saveImageToStream(bitmapEncoder, source, memoryStream);
            // The stream is returned positioned at its end, so readers must seek to zero first.
            return memoryStream;
        }

        private static void saveImageToStream(Type bitmapEncoder, BitmapSource source, Stream stream)
        {
            var encoder = (BitmapEncoder)Activator.CreateInstance(bitmapEncoder);
            encoder.Frames.Add(BitmapFrame.Create(source));
            encoder.Save(stream);
        }

        #endregion

        /// <summary>
        /// Lays the Indexed8 pixels into a width by height grid. Each row copies up to the source
        /// width, and any cell left over is filled with 0x33.
        /// </summary>
        public static BitmapSource NormalizeImage(BitmapSource img, int width, int height)
        {
            // The row stride equals the width, which is valid only for one byte per pixel in
            // Indexed8.
            byte[] newData = new byte[height * width];

            // The source must already be 8 bits per pixel. Any other format gives a buffer of the
            // wrong size for CopyPixels.
            byte[] data = GetPixelsIndexed8Format(img);

            int i = 0;
            int total = 0;
            int offset = 0;

            for (; i < newData.Length; i++)
            {
                // This check runs on the first cell of each target row after the first, so that
                // cell is written only after offset has been reset.
                if (i != 0 && i % width == 0)
                {

                    // When the source is wider than the target, this skips the rest of the source
                    // row. Example: a source width of 120 with 100 copied skips 20 bytes.
                    int difference = img.PixelWidth > width ? img.PixelWidth - offset : 0;

                    offset = 0;
                    total = total + difference;
                }

                //make the image the size required by the WGM. any pixels that appear outside the current images wdith will be filled in with
                //unknown pixels
                if (offset < img.PixelWidth && total < data.Length)
                {
                    newData[i] = data[total++];
                    offset++;
                }
                else
                {
                    //this is the unknown pixel colour in BGM, i.e. value of 51 in greyscale
                    newData[i] = 0x33;
                }


            }

            return BitmapSource.Create(
				width,
				height,
				96,
				96,
				PixelFormats.Indexed8,
				BitmapPalettes.Gray256,
				newData,
				width);
        }

        private static byte[] GetPixelsIndexed8Format(BitmapSource img)
        {
            // The stride is the pixel width, which assumes one byte per pixel.
            var stride = img.PixelWidth;

            byte[] data = new byte[img.PixelWidth * img.PixelHeight];
            img.CopyPixels(data, stride, 0);

            return data;
        }
    }
}
