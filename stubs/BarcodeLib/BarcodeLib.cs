// Stand-in for the outside barcode library (namespace BarcodeSrc) that Utils.Barcode calls and no
// registry serves: only the members called. It draws a real Code 128 barcode, encoded by ZXing.Net,
// into a System.Drawing image of the size asked, with the data as text below when IncludeLabel.
using System;
using System.Drawing;
using ZXing;
using ZXing.OneD;

namespace BarcodeSrc
{
    public enum AlignmentPositions
    {
        CENTER,
        LEFT,
        RIGHT
    }

    public class BarcodeLib
    {
        public bool IncludeLabel { get; set; }

        public AlignmentPositions Alignment { get; set; } = AlignmentPositions.CENTER;

        public Image Encode(string data, int width, int height)
        {
            if (data == null) throw new NullReferenceException("data");
            if (width <= 0 || height <= 0) throw new ArgumentException("The image size must be positive.");

            var modules = new Code128Writer().encode(data, BarcodeFormat.CODE_128, 0, 1);
            var moduleWidth = Math.Max(1, width / modules.Width);
            var barsWidth = modules.Width * moduleWidth;
            var left = Alignment switch
            {
                AlignmentPositions.LEFT => 0,
                AlignmentPositions.RIGHT => width - barsWidth,
                _ => (width - barsWidth) / 2
            };

            var bitmap = new Bitmap(width, height);
            using var graphics = Graphics.FromImage(bitmap);
            graphics.Clear(Color.White);
            using var font = new Font(FontFamily.GenericMonospace, Math.Max(6, height / 8f), GraphicsUnit.Pixel);
            var labelHeight = IncludeLabel ? (int)Math.Ceiling(font.GetHeight()) : 0;
            var barsHeight = Math.Max(1, height - labelHeight);

            for (var x = 0; x < modules.Width; x++)
            {
                if (modules[x, 0])
                    graphics.FillRectangle(Brushes.Black, left + x * moduleWidth, 0, moduleWidth, barsHeight);
            }

            if (IncludeLabel)
            {
                using var format = new StringFormat { Alignment = StringAlignment.Center };
                graphics.DrawString(data, font, Brushes.Black, new RectangleF(left, barsHeight, barsWidth, labelHeight), format);
            }

            return bitmap;
        }
    }
}
