/*
 * Turns a BitmapImage into PNG bytes of exactly 200 by 200 pixels. The image is encoded to PNG,
 * decoded back into a frame and drawn stretched over the target rectangle. It is then rendered to
 * a bitmap and encoded as PNG again.
 */
using System.Windows.Media.Imaging;
using System.Windows.Media;
using System.IO;
using System.Windows;

namespace Ixbenix.Helper
{
    public static class ImageUtils
    {
        public static byte[] ConvertAndResizeImage(BitmapImage bitmapImage)
        {
            byte[] imageData = ConvertBitmapImageToByteArray(bitmapImage);
            // The aspect ratio is not kept and nothing is trimmed: a 400 by 100 image is squeezed
            // and stretched to fill 200 by 200.
            return ResizeAndRemoveEmptySpace(imageData, 200, 200);
        }

        private static byte[] ConvertBitmapImageToByteArray(BitmapImage bitmapImage)
        {
            using (MemoryStream memoryStream = new MemoryStream())
            {
                PngBitmapEncoder encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(bitmapImage));
                encoder.Save(memoryStream);
                return memoryStream.ToArray();
            }
        }

        private static byte[] ResizeAndRemoveEmptySpace(byte[] imageData, int newWidth, int newHeight)
        {
            using (MemoryStream inputStream = new MemoryStream(imageData))
            {
                // OnLoad reads all pixels at once, so the frame stays usable after the input
                // stream is disposed.
                BitmapDecoder decoder = BitmapDecoder.Create(inputStream, BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
                BitmapFrame frame = decoder.Frames[0];

                DrawingVisual drawingVisual = new DrawingVisual();
                using (DrawingContext drawingContext = drawingVisual.RenderOpen())
                {
                    // The rectangle starts at 0,0 and has the target size, so the image covers the
                    // whole output.
                    drawingContext.DrawImage(frame, new Rect(0, 0, newWidth, newHeight));
                }

                // At 96 DPI one drawing unit equals one pixel, so the 200 units drawn become 200
                // pixels.
                RenderTargetBitmap resizedImage = new RenderTargetBitmap(
                    newWidth, newHeight,
                    96, 96, // 96 is the default DPI for bitmaps
                    PixelFormats.Default);

                resizedImage.Render(drawingVisual);

                // Save the resized image
                PngBitmapEncoder encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(resizedImage));

                using (MemoryStream outputStream = new MemoryStream())
                {
                    encoder.Save(outputStream);
                    return outputStream.ToArray();
                }
            }
        }
    }
}
