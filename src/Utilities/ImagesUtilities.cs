/*
 * Turns images into BMP bytes and back, and builds grayscale images from raw pixel buffers. Every
 * save path goes through saveImageToStream, which creates the encoder from the given type and
 * writes one frozen frame. Freezing the decoded and created bitmaps makes them read-only, so they
 * can be used from threads other than the one that made them.
 */
using System;
using System.IO;
using System.Windows.Media.Imaging;
using System.Windows.Media;

namespace Utilities
{
    public static class ImagesUtilities
    {
        #region Save

        public static void SaveImageAsBitmap(BitmapSource source, string fileName)
        {
            saveImageToFile(typeof(BmpBitmapEncoder), source, fileName);
        }

        public static MemoryStream GetImageAsBitmapMemoryStream(BitmapSource source)
        {
            return saveImageToMemoryStream(typeof(BmpBitmapEncoder), source);
        }

        #endregion

        #region Open

        public static BitmapSource GetImageAsBitmapSource(MemoryStream stream)
        {
            // The decoder reads from the current position, so rewinding lets it decode a stream
            // that GetImageAsBitmapMemoryStream has just written and left at its end.
            stream.Seek(0, SeekOrigin.Begin);

            var bitmapDecoder = new BmpBitmapDecoder(stream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.Default);
            // Only the first frame is decoded; any further frames in the stream are ignored.
            var bitmapSource = bitmapDecoder.Frames[0];
            bitmapSource.Freeze();

            return bitmapSource;
        }

        /// <summary>
        /// rawStream must hold at least width*height bytes, one palette index per pixel, because
        /// the stride is width; a shorter buffer makes BitmapSource.Create throw. For example,
        /// width 4, height 3 and multipliers 0.5 and 2 give a 2x6 image.
        /// </summary>
        public static MemoryStream GetScaledImageFromRawImage(int width, int height, MemoryStream rawStream, double multiplier_width, double multiplier_height)
        {
            // Convert raw stream to the imaging type
            var source = BitmapSource.Create(
                width,
                height,
                96, 96,
                PixelFormats.Indexed8,
                BitmapPalettes.Gray256,
                rawStream.ToArray(),
                width);
            source.Freeze();

            var sc = new TransformedBitmap();
            sc.BeginInit();
            sc.Source = source;
            sc.Transform = new ScaleTransform(multiplier_width, multiplier_height);
            sc.EndInit();
            sc.Freeze();


            // The converter forces the encoded result back to Indexed8 with the gray palette,
            // whatever format the scale step produces.
            var output = new FormatConvertedBitmap();
            output.BeginInit();
            output.Source = sc;
            output.DestinationFormat = PixelFormats.Indexed8;
            output.DestinationPalette = BitmapPalettes.Gray256;
            output.EndInit();
            if (output.CanFreeze)
            {
                output.Freeze();
            }

            // get the image as bitmap memory stream
            return GetImageAsBitmapMemoryStream(output);

        }

        public static BitmapSource GetBitmapSourceFromRawImage(int width, int height, MemoryStream rawStream)
        {
            // Convert raw stream to the imaging type
            var bitmapSource = BitmapSource.Create(
                width,
                height,
                96, 96,
                PixelFormats.Indexed8,
                BitmapPalettes.Gray256,
                rawStream.ToArray(),
                width);

            bitmapSource.Freeze();

            return bitmapSource;
        }

        #endregion

        #region private methods

        /// <summary>
        /// After Save the stream is left at its end, so callers must rewind it before reading.
        /// </summary>
        private static MemoryStream saveImageToMemoryStream(Type bitmapEncoder, BitmapSource source)
        {
            var memoryStream = new MemoryStream();
            saveImageToStream(bitmapEncoder, source, memoryStream);

            return memoryStream;
        }

        private static void saveImageToFile(Type bitmapEncoder, BitmapSource source, string fileName)
        {
            using (var stream = new FileStream(fileName, FileMode.Create))
            {
                saveImageToStream(bitmapEncoder, source, stream);
            }
        }

        private static void saveImageToStream(Type bitmapEncoder, BitmapSource source, Stream stream)
        {
            // bitmapEncoder must be a BitmapEncoder subtype with a public parameterless
            // constructor, or this line throws.
            var encoder = (BitmapEncoder)Activator.CreateInstance(bitmapEncoder);

            var bf = BitmapFrame.Create(source);
            bf.Freeze();
            encoder.Frames.Add(bf);
            encoder.Save(stream);
        }

        #endregion
    }
}
