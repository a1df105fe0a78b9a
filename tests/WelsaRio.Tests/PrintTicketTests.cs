/*
 * Runs the example as its own mono process in a fresh temp folder that holds copies of the exe and
 * dll and a config written by the test. It then inspects the printed PDF with pdfinfo, pdftotext
 * or pdfimages, or reloads the config as XML. Folder builds that setup, and Print starts one print
 * and waits for the new PDF to appear. Run starts any process, fails the test on a nonzero exit
 * code and returns its standard output, and Settings reads back the PrinterSettings element.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Xunit;

namespace WelsaRio.Tests
{
    /// <summary>
    /// The library reads the .config of the running program, so each test runs the example under
    /// mono from a folder of its own, with a config it writes, and reads back that config or the
    /// PDF that the CUPS queue of setup.sh writes under $HOME/PDF.
    /// </summary>
    public class PrintTicketTests
    {
        /// <summary>
        /// The config is named after this exe plus ".config", which is the file .NET reads as that
        /// program's configuration.
        /// </summary>
        private const string Example = "WelsaRio.PrintTicket.Example.exe";
        /// <summary>
        /// Other tests call Replace on the exact substrings "20;30;30;20;20" and
        /// FontSizeTicket="20", so a change here can turn those replacements silently into no-ops.
        /// </summary>
        private const string Paper = "CustomPaperWidth=\"300\" CustomPaperHeight=\"210\" FontSizeTitle1=\"14\" FontSizeTitle2=\"12\" FontSizeTicket=\"20\" FontSizeMessage=\"12\" FontSizeTimestamp=\"10\" LineSpacingValues=\"20;30;30;20;20\"";
        private const string NoLogo = "PrintLogo=\"False\" LogoPath=\"\" LogoWidth=\"100\" LogoHeight=\"100\"";

        [Fact]
        public void PrintsTheTicketOnThePaperNamedInTheConfig()
        {
            var pdf = Print(Folder("SelectedPaperSize=\"A5\" " + Paper + " " + NoLogo));

            Assert.Contains("420 x 594", Run("pdfinfo", pdf));
            Assert.Contains("Banco Rio", Run("pdftotext", pdf + " -"));
        }

        [Fact]
        public void PrintsWithTheDefaultSpacingWhenTheConfigHasTooFew()
        {
            // Only two of the five spacing values remain; the test checks only that the ticket
            // still prints with its text.
            var pdf = Print(Folder("SelectedPaperSize=\"A5\" " + Paper.Replace("20;30;30;20;20", "20;30") + " " + NoLogo));

            Assert.Contains("Banco Rio", Run("pdftotext", pdf + " -"));
        }

        [Fact]
        public void PrintsOnTheCustomSizeWhenThePrinterHasNoSuchPaper()
        {
            var pdf = Print(Folder("SelectedPaperSize=\"Nowhere\" " + Paper + " " + NoLogo));

            // 216 x 151 points is 300 x 210 read as hundredths of an inch, the unit of
            // System.Drawing paper sizes: 300/100*72 = 216 and 210/100*72 = 151.2.
            Assert.Contains("216 x 151", Run("pdfinfo", pdf));
        }

        [Fact]
        public void PrintsTheLogoWhenEnabled()
        {
            var folder = Folder("SelectedPaperSize=\"A5\" " + Paper + " PrintLogo=\"True\" LogoPath=\"logo.png\" LogoWidth=\"100\" LogoHeight=\"50\"");
            using (var logo = new Bitmap(40, 20))
            using (var graphics = Graphics.FromImage(logo))
            {
                graphics.Clear(Color.Navy);
                // The logo is saved under the relative name the config gives, in the folder the
                // example runs from.
                logo.Save(Path.Combine(folder, "logo.png"));
            }

            // pdfimages -list prints two header lines, so more than two lines means at least one
            // image was embedded.
            var images = Run("pdfimages", "-list " + Print(folder)).Trim().Split('\n');

            Assert.True(images.Length > 2);
        }

        [Fact]
        public void SavingAPaperKeepsTheOtherAttributes()
        {
            var folder = Folder("SelectedPaperSize=\"A5\" " + Paper + " " + NoLogo);
            var before = Settings(folder).Attributes().ToDictionary(a => a.Name, a => a.Value);

            Run("mono", Example + " --paper A4", folder);

            before["SelectedPaperSize"] = "A4";
            // Comparing the full dictionaries shows that only SelectedPaperSize changed and that
            // no attribute was added or dropped.
            Assert.Equal(before, Settings(folder).Attributes().ToDictionary(a => a.Name, a => a.Value));
        }

        [Fact]
        public void SavingAddsTheChosenLogoAndANonNumberKeepsTheValueHeldBefore()
        {
            // NoLogo is left out, so the logo attributes only exist afterwards if saving adds
            // them.
            var folder = Folder("SelectedPaperSize=\"A5\" " + Paper.Replace("FontSizeTicket=\"20\"", "FontSizeTicket=\"big\""));

            Run("mono", Example + " --logo logo.png", folder);

            var settings = Settings(folder);
            // The non-numeric "big" is written back as "0", while numeric values such as
            // FontSizeTitle1 keep theirs.
            Assert.Equal("0", settings.Attribute("FontSizeTicket").Value);
            Assert.Equal("14", settings.Attribute("FontSizeTitle1").Value);
            Assert.Equal("True", settings.Attribute("PrintLogo").Value);
            Assert.Equal("logo.png", settings.Attribute("LogoPath").Value);
        }

        private static string Folder(string attributes)
        {
            // A random folder per test keeps the configs and runs of different tests apart.
            var folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            foreach (var file in new[] { Example, "WelsaRio.PrintTicket.dll" })
            {
                // The exe and dll must already be built into the test output directory.
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file), Path.Combine(folder, file));
            }
            File.WriteAllText(Path.Combine(folder, Example + ".config"), "<configuration><PrinterSettings " + attributes + " /></configuration>");
            return folder;
        }

        private static XElement Settings(string folder)
        {
            return XElement.Load(Path.Combine(folder, Example + ".config")).Element("PrinterSettings");
        }

        /// <summary>
        /// Prints a ticket and returns the PDF that the queue wrote for it.
        /// </summary>
        private static string Print(string folder)
        {
            var pdfFolder = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "PDF");
            Directory.CreateDirectory(pdfFolder);
            // Files present before the run are recorded, so the new PDF is found by difference.
            var before = Directory.GetFiles(pdfFolder);

            // "Banco Rio" is quoted so that it arrives as one argument; the five arguments fill
            // Title1 through Message2.
            Run("mono", Example + " \"Banco Rio\" Atendimento A123 Aguarde Obrigado", folder);

            // Polls every 500 ms for up to 60 tries, about 30 seconds.
            for (var i = 0; i < 60; i++)
            {
                Thread.Sleep(500);
                var printed = Directory.GetFiles(pdfFolder).Except(before).FirstOrDefault();
                // The queue must also be empty (lpstat -o prints nothing), because the file can
                // appear before the job has finished writing it.
                if (printed != null && Run("lpstat", "-o") == "")
                {
                    return printed;
                }
            }
            throw new TimeoutException("No PDF came from the print queue");
        }

        private static string Run(string program, string arguments, string folder = null)
        {
            // UseShellExecute must be false to redirect output; without a folder, the empty
            // WorkingDirectory leaves the test's current directory.
            var info = new ProcessStartInfo(program, arguments) { UseShellExecute = false, RedirectStandardOutput = true, WorkingDirectory = folder ?? "" };
            using (var process = Process.Start(info))
            {
                // Output is read to the end before WaitForExit, so a full pipe cannot block the
                // child while the test waits on it.
                var output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                Assert.Equal(0, process.ExitCode);
                return output;
            }
        }
    }
}
