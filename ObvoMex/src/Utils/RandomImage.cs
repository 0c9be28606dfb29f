using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Security.Cryptography;

namespace ObvoMex.Utils
{
    /// <summary>
    /// Captcha picture: the text drawn on a light background, each character turned and moved a
    /// little, crossed by lines and sprinkled with dots so it is hard to read by machine.
    /// </summary>
    public class RandomImage : IDisposable
    {
        public Bitmap Image { get; }

        public RandomImage(string text, int width, int height)
        {
            Image = new Bitmap(width, height, PixelFormat.Format32bppArgb);

            using var graphics = Graphics.FromImage(Image);
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            graphics.Clear(Color.FromArgb(245, 245, 245));

            // هر کاراکتر در خانه ای هم عرض با بقیه، با چرخش و جابجایی تصادفی
            var cellWidth = (float)width / Math.Max(text.Length, 1);
            using var font = new Font(FontFamily.GenericSansSerif, Math.Min(cellWidth, height) * 0.7f, FontStyle.Bold, GraphicsUnit.Pixel);
            using var format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
            for (var i = 0; i < text.Length; i++)
            {
                using var brush = new SolidBrush(Color.FromArgb(RandomNumberGenerator.GetInt32(20, 110), RandomNumberGenerator.GetInt32(20, 110), RandomNumberGenerator.GetInt32(20, 110)));
                graphics.ResetTransform();
                graphics.TranslateTransform(cellWidth * (i + 0.5f), height / 2f + RandomNumberGenerator.GetInt32(-height / 8, height / 8 + 1));
                graphics.RotateTransform(RandomNumberGenerator.GetInt32(-25, 26));
                graphics.DrawString(text[i].ToString(), font, brush, 0, 0, format);
            }

            // نویز: چند خط و تعدادی نقطه
            graphics.ResetTransform();
            for (var i = 0; i < 6; i++)
            {
                using var pen = new Pen(Color.FromArgb(RandomNumberGenerator.GetInt32(100, 200), RandomNumberGenerator.GetInt32(100, 200), RandomNumberGenerator.GetInt32(100, 200)), 2);
                graphics.DrawLine(pen, RandomNumberGenerator.GetInt32(width), RandomNumberGenerator.GetInt32(height),
                    RandomNumberGenerator.GetInt32(width), RandomNumberGenerator.GetInt32(height));
            }

            for (var i = 0; i < width * height / 30; i++)
                Image.SetPixel(RandomNumberGenerator.GetInt32(width), RandomNumberGenerator.GetInt32(height), Color.FromArgb(RandomNumberGenerator.GetInt32(256), RandomNumberGenerator.GetInt32(256), RandomNumberGenerator.GetInt32(256)));
        }

        public void Dispose()
        {
            Image.Dispose();
            GC.SuppressFinalize(this);
        }
    }
}
