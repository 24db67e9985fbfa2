/*
 * Converts one AI file, named by the first command-line argument, into an 8-bit RGBA PNG and
 * reports progress on the console. Main handles "-v" first, then checks the argument count and
 * that the file exists, exiting with codes 1 and 2. Any exception during loading or saving is
 * caught, its message chain is flattened by ExpandInnerException, and the process exits with code
 * 4.
 */
using System;
using System.IO;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Ai;
using Aspose.PSD.FileFormats.Png;
using Aspose.PSD.ImageOptions;

namespace AiToPng
{
    public class Program
    {
        /// <summary>
        /// Walks the InnerException chain outermost first and joins each message with a trailing
        /// newline; a null exception yields an empty string.
        /// </summary>
        private static string ExpandInnerException(Exception e)
        {
            string returnString = string.Empty;
            for (Exception current = e; current != null; current = current.InnerException)
            {
                returnString = returnString + current.Message + Environment.NewLine;
            }
            return returnString;
        }

        private static void Main(string[] args)
        {
            // Get version
            string version = System.Reflection.Assembly.GetEntryAssembly()?.GetName().Version?.ToString() ?? "Unknown version";
            // "-v" counts only as the first argument and prints the bare version without the
            // banner.
            if (args.Length >= 1 && "-v".Equals(args[0]))
            {
                Console.WriteLine(version);
                return;
            }

            Console.WriteLine("AiToPng - Version: " + version);

            // Syntax check
            if (args.Length < 1)
            {
                Console.WriteLine("Syntax: AiToPng.exe path_to_file.ai\n\nGenerated PNG file will be placed in the same directory as the input AI file.");
                // Exit stops the process here, so args[0] below is never read when no argument was
                // given.
                Environment.Exit(1);
            }

            string path_to_ai = args[0];
            Console.WriteLine("Input file: " + path_to_ai);

            // File exists check
            if (!File.Exists(path_to_ai))
            {
                Console.WriteLine("Error: File does not exist - " + path_to_ai);
                Environment.Exit(2);
            }

            // A file that loads as some other image type fails the AiImage cast inside this block,
            // so it also ends with exit code 4.
            try
            {
                // Load AI file
                using (AiImage image = (AiImage)Aspose.PSD.Image.Load(path_to_ai))
                {
                    // Configure PNG options with RGBA
                    PngOptions pngOptions = new PngOptions();
                    // Copies the source resolution into the PNG so its DPI matches the AI file.
                    pngOptions.ResolutionSettings = new Aspose.PSD.ResolutionSetting(image.HorizontalResolution, image.VerticalResolution);
                    pngOptions.ColorType = PngColorType.TruecolorWithAlpha;
                    pngOptions.BitDepth = 8;

                    // Save as PNG
                    string outputPath = path_to_ai + ".png";
                    image.Save(outputPath, pngOptions);
                    
                    Console.WriteLine("Saved: " + outputPath);
                    Console.WriteLine("Done");
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Error: Failed to convert AI to PNG - " + path_to_ai);
                Console.WriteLine("Exception: " + ExpandInnerException(e));
                Environment.Exit(4);
            }
        }
    }
}
