/*
 * Renders text as a barcode image with BarcodeSrc.BarcodeLib and returns it as PNG bytes. The
 * short overload adds a label and centres the barcode. Any failure in encoding or saving returns
 * null instead of throwing, and the image is disposed either way.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;

namespace Utils
{
    public class Barcode
    {
        public static byte[] BarcodeGenerate(string data, Int32 imageWidth, Int32 imageHeight)
        {
            return BarcodeGenerate(data, imageWidth, imageHeight, true, BarcodeSrc.AlignmentPositions.CENTER);
        }
        public static byte[] BarcodeGenerate(string data, Int32 imageWidth, Int32 imageHeight, bool includeLabel, BarcodeSrc.AlignmentPositions alignment)
        {
            Image img = null;
            try
            {
                BarcodeSrc.BarcodeLib code = new BarcodeSrc.BarcodeLib()
                {
                    IncludeLabel = includeLabel,
                    Alignment = alignment
                };

                // Surrounding whitespace is trimmed before encoding, and a null data throws here,
                // so the call returns null.
                img = code.Encode(data.Trim(), imageWidth, imageHeight);
                using MemoryStream ms = new MemoryStream();
                img.Save(ms, ImageFormat.Png);
                return ms.ToArray();
            }
            catch { return null; }
            finally { img?.Dispose(); }
        }
    }
}
