// Stand-in for Aspose.PSD, which no package registry here serves: only the members AiToPng calls.
// Magick.NET (ImageMagick, reading AI files through Ghostscript) does the real work.
using System;
using System.IO;
using ImageMagick;
using Aspose.PSD.FileFormats.Png;
using Aspose.PSD.ImageOptions;

namespace Aspose.PSD
{
    public class ResolutionSetting(double horizontalResolution, double verticalResolution)
    {
        public Density Density { get; } = new Density(horizontalResolution, verticalResolution, DensityUnit.PixelsPerInch);
    }

    public class Image
    {
        /// <summary>
        /// Gives AiImage directly; Aspose.PSD's Image.Load returns the base Image, which callers
        /// cast.
        /// </summary>
        public static FileFormats.Ai.AiImage Load(string filePath)
        {
            return new FileFormats.Ai.AiImage(new MagickImage(File.ReadAllBytes(filePath)));
        }
    }
}

namespace Aspose.PSD.FileFormats.Ai
{
    public class AiImage(MagickImage magickImage) : IDisposable
    {
        public double HorizontalResolution => magickImage.Density.X;
        public double VerticalResolution => magickImage.Density.Y;

        public void Save(string filePath, PngOptions options)
        {
            magickImage.Settings.SetDefine(MagickFormat.Png, "color-type", (int)options.ColorType);
            magickImage.Settings.SetDefine(MagickFormat.Png, "bit-depth", options.BitDepth);
            magickImage.Density = options.ResolutionSettings.Density;
            magickImage.Write(filePath, MagickFormat.Png);
        }

        public void Dispose()
        {
            magickImage.Dispose();
        }
    }
}

namespace Aspose.PSD.FileFormats.Png
{
    /// <summary>Values are the PNG colour type numbers.</summary>
    public enum PngColorType
    {
        /// <summary>
        /// Aspose.PSD also defines the other PNG colour types; only this one exists here.
        /// </summary>
        TruecolorWithAlpha = 6
    }
}

namespace Aspose.PSD.ImageOptions
{
    public class PngOptions
    {
        public ResolutionSetting ResolutionSettings { get; set; }
        public PngColorType ColorType { get; set; }
        public int BitDepth { get; set; }
    }
}
