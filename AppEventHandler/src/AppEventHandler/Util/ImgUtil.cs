/*
 * Helpers that decode image streams or bytes into WPF BitmapImage objects, optionally turned a
 * quarter turn or shrunk, and encode them back to JPEG bytes. Each loader fills the BitmapImage
 * between BeginInit and EndInit, and settings such as Rotation or DecodePixelWidth take effect
 * only inside that window. Every encoder path wraps the image in one BitmapFrame and saves it
 * through JpegBitmapEncoder into a MemoryStream, so output is always JPEG whatever the source
 * format.
 */
using System;
using System.Windows.Media.Imaging;
using System.IO;

namespace AppEventHandler.Util
{


    /// <summary>
    /// Helper methods for rotating and converting images
    /// </summary>
    public class ImgUtil
        {
        public static BitmapImage RotateLeft(Stream imageStream)
        {
            return Rotate(imageStream, "left");
        }

        public static BitmapImage RotateRight(Stream imageStream)
        {
            return Rotate(imageStream, "right");
        }

        private static BitmapImage Rotate(Stream imageStream, string p)
        {
            BitmapImage b = new BitmapImage();

            b.BeginInit();
            b.StreamSource = imageStream;

            

            // Rotate270 is a clockwise quarter turn left (counter-clockwise); any text other than
            // "left" or "right" leaves the image unrotated.
            if (p == "left")
                b.Rotation = Rotation.Rotate270;

            else if (p == "right")
                b.Rotation = Rotation.Rotate90;
        
            b.EndInit();
            return b;
        }



        public static BitmapImage StreamToImg(Stream imageStream)
        {
            BitmapImage b = new BitmapImage(); 
            b.BeginInit();
            b.StreamSource = imageStream;
            b.EndInit();
            return b;
        }


        public static byte[] ImageToByte(BitmapImage imageSource)
        {
            Stream stream = imageSource.StreamSource;
            Byte[] buffer = null;
            JpegBitmapEncoder encoder = new JpegBitmapEncoder();
            // The image is re-encoded from its decoded pixels, so a PNG source also comes back as
            // JPEG bytes.
            encoder.Frames.Add(BitmapFrame.Create(imageSource));
            using (MemoryStream ms = new MemoryStream())
            {
                encoder.Save(ms);
                buffer = ms.ToArray();
            }
            return buffer;

            
        }
        /// <summary>
        /// A JPEG of the image scaled to 100 pixels wide (its height in proportion), for lists and
        /// previews; null when the body is not an image.
        /// </summary>
        public static byte[] buildThumnail(string fileName, byte[] body)
        {
            try
            {
                BitmapImage b = new BitmapImage();
                b.BeginInit();
                // Only the width is fixed, so the decoder keeps the aspect ratio: a 400x300 image
                // decodes to 100x75.
                b.DecodePixelWidth = 100;
                b.StreamSource = new MemoryStream(body);
                b.EndInit();
                return bitmapImageToJpg(b);
            }
            catch (NotSupportedException)
            {
                return null;
            }
        }

        public static Byte[] bitmapImageToJpg(BitmapImage img)
        {
            // --- Getting the byte[] out of the BitmapSource ---
            JpegBitmapEncoder encoder = new JpegBitmapEncoder();
            Guid tempid = System.Guid.NewGuid();
             
            encoder.Frames.Add(BitmapFrame.Create(img));

            using (MemoryStream ms = new MemoryStream())
            {
                encoder.Save(ms);

                return ms.ToArray();
            }
        }
     }
}
