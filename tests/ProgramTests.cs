/*
 * Runs the built converter as a separate dotnet process and checks its exit codes and output for a
 * version flag, a minimal PDF-based AI file, and failing inputs. Run captures standard output and
 * the exit code. TempFile writes each input into its own fresh temporary directory, so the PNG the
 * program writes beside the input cannot collide between tests.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace AiToPng.Tests
{
    public class ProgramTests
    {
        // Main ends in Environment.Exit, so the built program runs as a child process.
        private static (int ExitCode, string Output) Run(params string[] args)
        {
            var start = new ProcessStartInfo("dotnet", [Path.Combine(AppContext.BaseDirectory, "AiToPng.dll"), .. args])
            {
                RedirectStandardOutput = true
            };
            using Process process = Process.Start(start);
            // Reads all output before waiting, so a child that fills the pipe buffer cannot block
            // while the parent waits for it to exit.
            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return (process.ExitCode, output);
        }

        private static string TempFile(string content)
        {
            string path = Path.Combine(Directory.CreateTempSubdirectory().FullName, "x.ai");
            File.WriteAllText(path, content);
            return path;
        }

        [Fact]
        public void VersionFlagPrintsTheVersionAlone()
        {
            Assert.Equal((0, "1.0.0.0" + Environment.NewLine), Run("-v"));
        }

        [Fact]
        public void PdfBasedAiBecomesRgbaPngOfTheArtboardSize()
        {
            // A single page with a 40 by 20 point MediaBox that fills a 20 by 10 rectangle; at 72
            // dpi one point is one pixel, so a 40 by 20 PNG is expected.
            string ai = TempFile("%PDF-1.4\n1 0 obj<</Type/Catalog/Pages 2 0 R>>endobj 2 0 obj<</Type/Pages/Kids[3 0 R]/Count 1>>endobj "
                + "3 0 obj<</Type/Page/Parent 2 0 R/MediaBox[0 0 40 20]/Contents 4 0 R>>endobj "
                + "4 0 obj<</Length 15>>stream\n5 5 20 10 re f\nendstream endobj trailer<</Root 1 0 R>>\n");

            Assert.Equal(0, Run(ai).ExitCode);
            byte[] png = File.ReadAllBytes(ai + ".png");
            // IHDR: width and height (big-endian), bit depth, colour type.
            Assert.Equal(new byte[] { 0, 0, 0, 40, 0, 0, 0, 20, 8, 6 }, png[16..26]);
            // pHYs: 72 dpi (2834 pixels per metre) both ways.
            int phys = png.AsSpan().IndexOf("pHYs"u8) + 4;
            // 2834 is 0x0B12, hence bytes 11 and 18 on each axis; the final 1 sets the unit to
            // metres.
            Assert.Equal(new byte[] { 0, 0, 11, 18, 0, 0, 11, 18, 1 }, png[phys..(phys + 9)]);
        }

        [Fact]
        public void MistakesExitWithTheirCodes()
        {
            Assert.Equal(1, Run().ExitCode);
            Assert.Equal(2, Run("/nonexistent/x.ai").ExitCode);
            (int exitCode, string output) = Run(TempFile("not an AI file"));
            Assert.Equal(4, exitCode);
            Assert.Contains("Error: Failed to convert AI to PNG", output);
        }
    }
}
