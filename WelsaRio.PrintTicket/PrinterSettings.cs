/*
 * Holds printer layout values as process-wide static properties and moves them to and from the
 * attributes of the PrinterSettings element in the running executable's .config file. ReadSettings
 * loads them, and PrintTicket.Print calls it before each print. SaveSettings writes the current
 * values back. Both locate the file through GetConfigFileName and reload it on every call.
 * Property values persist between reads, so a value that fails to parse keeps whatever was there
 * before.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace WelsaRio.PrintTicket
{
    public static class PrinterSettings
    {
        #region Public Properties
        public static List<int> AvailableFontSizes => _fontSizes;
        public static string SelectedPaperSize { get; set; }
        public static int CustomPaperWidth { get; set; }
        public static int CustomPaperHeight { get; set; }
        public static int FontSizeTitle1 { get; set; }
        public static int FontSizeTitle2 { get; set; }
        public static int FontSizeTicket { get; set; }
        public static int FontSizeMessage { get; set; }
        public static int FontSizeTimestamp { get; set; }
        public static int[] LineSpacingValues { get; set; }
        public static bool PrintLogo { get; set; }
        public static string LogoPath { get; set; }
        public static int LogoWidth { get; set; }
        public static int LogoHeight { get; set; }
        #endregion

        #region Private Fields
        /// <summary>
        /// AvailableFontSizes returns this same list object, so changes made through it are seen by
        /// every later reader.
        /// </summary>
        private static List<int> _fontSizes = new List<int> { 8, 9, 10, 11, 12, 14, 16, 18, 20, 22, 24 };
        #endregion

        #region Public Static Methods
        /// <summary>
        /// Needs the PrinterSettings element and every non-logo attribute to exist already; a
        /// missing one makes Attribute return null and the assignment throw. Line spacing is stored
        /// joined by semicolons, e.g. {20, 30, 30, 20, 20} becomes "20;30;30;20;20", the form
        /// ReadSettings splits back.
        /// </summary>
        public static void SaveSettings()
        {
            var fileName = GetConfigFileName();

            var xml = XElement.Load(fileName);

            var printerSettings =
                xml.Elements("PrinterSettings")
                .FirstOrDefault();

            printerSettings.Attribute("SelectedPaperSize").Value = SelectedPaperSize;
            printerSettings.Attribute("CustomPaperWidth").Value = CustomPaperWidth.ToString();
            printerSettings.Attribute("CustomPaperHeight").Value = CustomPaperHeight.ToString();
            printerSettings.Attribute("FontSizeTitle1").Value = FontSizeTitle1.ToString();
            printerSettings.Attribute("FontSizeTitle2").Value = FontSizeTitle2.ToString();
            printerSettings.Attribute("FontSizeTicket").Value = FontSizeTicket.ToString();
            printerSettings.Attribute("FontSizeMessage").Value = FontSizeMessage.ToString();
            printerSettings.Attribute("FontSizeTimestamp").Value = FontSizeTimestamp.ToString();
            printerSettings.Attribute("LineSpacingValues").Value = string.Join(";", LineSpacingValues);

            // When the logo attributes are absent they are created with the current logo
            // properties.
            if (printerSettings.Attribute("PrintLogo") == null)
            {
                // Only PrintLogo is checked, so the four logo attributes are expected to be
                // present or absent together.
                printerSettings.Add(new XAttribute("PrintLogo", PrintLogo.ToString()));
                printerSettings.Add(new XAttribute("LogoPath", LogoPath));
                printerSettings.Add(new XAttribute("LogoWidth", LogoWidth.ToString()));
                printerSettings.Add(new XAttribute("LogoHeight", LogoHeight.ToString()));
            }
            else
            {
                printerSettings.Attribute("PrintLogo").Value = PrintLogo.ToString();
                printerSettings.Attribute("LogoPath").Value = LogoPath;
                printerSettings.Attribute("LogoWidth").Value = LogoWidth.ToString();
                printerSettings.Attribute("LogoHeight").Value = LogoHeight.ToString();
            }

            // Salva il documento
            xml.Save(fileName);
        }

        /// <summary>
        /// Reads Attribute(...).Value unchecked, so it has the same precondition on the element and
        /// attributes as SaveSettings. Integers go through TryParse, so a non-number leaves the
        /// property at its previous value, which is 0 before any successful read.
        /// </summary>
        public static void ReadSettings()
        {
            var fileName = GetConfigFileName();

            var xml = XElement.Load(fileName);

            var printerSettings =
                xml.Elements("PrinterSettings")
                .FirstOrDefault();

            try
            {
                SelectedPaperSize = printerSettings.Attribute("SelectedPaperSize").Value;

                int intTemp = 0;

                if (int.TryParse(printerSettings.Attribute("CustomPaperWidth").Value, out intTemp))
                {
                    CustomPaperWidth = intTemp;
                }

                if (int.TryParse(printerSettings.Attribute("CustomPaperHeight").Value, out intTemp))
                {
                    CustomPaperHeight = intTemp;
                }

                if (int.TryParse(printerSettings.Attribute("FontSizeTitle1").Value, out intTemp))
                {
                    FontSizeTitle1 = intTemp;
                }

                if (int.TryParse(printerSettings.Attribute("FontSizeTitle2").Value, out intTemp))
                {
                    FontSizeTitle2 = intTemp;
                }

                if (int.TryParse(printerSettings.Attribute("FontSizeTicket").Value, out intTemp))
                {
                    FontSizeTicket = intTemp;
                }

                if (int.TryParse(printerSettings.Attribute("FontSizeMessage").Value, out intTemp))
                {
                    FontSizeMessage = intTemp;
                }

                if (int.TryParse(printerSettings.Attribute("FontSizeTimestamp").Value, out intTemp))
                {
                    FontSizeTimestamp = intTemp;
                }

                // An empty attribute keeps the previous array; otherwise every piece must be a
                // number, and one bad or empty piece, e.g. "20;;30", makes Convert.ToInt32 throw
                // and leaves the old array. The count is not checked here; PrintTicket validates
                // it.
                if (!string.IsNullOrEmpty(printerSettings.Attribute("LineSpacingValues").Value))
                {
                    LineSpacingValues = printerSettings.Attribute("LineSpacingValues").Value.Split(';').Select(n => Convert.ToInt32(n)).ToArray();
                }

                bool boolTemp = false;

                // PrintLogo and LogoPath are reset on every read so a file without logo attributes
                // turns the logo off, while LogoWidth and LogoHeight keep their earlier values.
                PrintLogo = false;

                LogoPath = string.Empty;

                // Once PrintLogo exists, LogoPath, LogoWidth and LogoHeight are read unchecked and
                // must exist too.
                if (printerSettings.Attribute("PrintLogo") != null)
                {
                    if (bool.TryParse(printerSettings.Attribute("PrintLogo").Value, out boolTemp))
                    {
                        PrintLogo = boolTemp;
                    }

                    if (!string.IsNullOrEmpty(printerSettings.Attribute("LogoPath").Value))
                    {
                        LogoPath = printerSettings.Attribute("LogoPath").Value;
                    }

                    if (int.TryParse(printerSettings.Attribute("LogoWidth").Value, out intTemp))
                    {
                        LogoWidth = intTemp;
                    }

                    if (int.TryParse(printerSettings.Attribute("LogoHeight").Value, out intTemp))
                    {
                        LogoHeight = intTemp;
                    }
                }                
                
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private static string GetConfigFileName()
        {
            // The entry assembly is the running executable, and the config file sits next to it
            // with ".config" appended.
            var fileName = System.Reflection.Assembly.GetEntryAssembly().Location;

            // Example: "Tool.vshost.exe" becomes "Tool.exe" and then "Tool.exe.config", so a run
            // under the hosting-process executable reads the same file as the plain executable.
            if (fileName.EndsWith(".vshost.exe"))
            {
                fileName = fileName.Remove(fileName.LastIndexOf(".vshost.exe"), ".vshost.exe".Length) + ".exe";
            }

            return fileName + ".config";
        }
        #endregion
    }
}
