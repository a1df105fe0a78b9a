/*
 * Prints one ticket through System.Drawing printing: Print reloads the shared PrinterSettings,
 * settles this ticket's five line gaps and the paper size, then leaves page drawing to
 * pd_PrintPage. That handler stacks an optional logo, two titles, the ticket label, two messages
 * and a timestamp from top to bottom, each centred across the page. PrintLine and PrintImage each
 * return the advanced vertical offset for the next item. Font sizes and logo settings are read
 * from PrinterSettings at print time, while texts and gaps come from the instance.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;

namespace WelsaRio.PrintTicket
{
    public class PrintTicket
    {
        #region Properties
        private const short MESSAGES_LINES = 8;
        public string Title1 { get; set; }
        public string Title2 { get; set; }
        public string TicketLabel { get; set; }
        public string Message1 { get; set; }
        public string Message2 { get; set; }
        public int[] LineSpacingValues { get; set; }
        public bool PrintLogo { get; set; }
        public string LogoPath { get; set; }
        #endregion

        #region Public Methods
        public void Print()
        {
            try
            {
                PrintDocument pd = new PrintDocument();

                //Reading saved parameters
                PrinterSettings.ReadSettings();

                // Without spacing of its own, this ticket takes a copy of the spacing read from
                // config; the page handler prints with the checked values.
                if (this.LineSpacingValues == null)
                {
                    // A null config array stays null through the null-conditional, and the
                    // validation below then supplies the defaults.
                    this.LineSpacingValues = (int[])PrinterSettings.LineSpacingValues?.Clone();
                }

                // Must run before printing, because the page handler reads entries 0 to 4 with no
                // checks of its own.
                ValidateLineSpacingValues();

                pd.DefaultPageSettings.PaperSize = GetPaperSizeFromSettings(PrinterSettings.SelectedPaperSize);
                
                // Print raises PrintPage; HasMorePages is never set, so the document ends after
                // this one page.
                pd.PrintPage += new PrintPageEventHandler(pd_PrintPage);
                pd.Print();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Leaves exactly five gaps of at least 10: an array of any other length is replaced whole
        /// by the defaults, and each entry under 10 takes the default at its index, e.g. {5, 30,
        /// 30, 40, 20} becomes {20, 30, 30, 40, 20}. Entries change in place, so an array the
        /// caller set is altered too.
        /// </summary>
        private void ValidateLineSpacingValues()
        {
            int[] lineSpacingDefaultValues = new int[5] { 20, 30, 30, 20, 20 };

            if (this.LineSpacingValues == null || this.LineSpacingValues.Length != 5)
            {
                this.LineSpacingValues = lineSpacingDefaultValues;
            }

            for (int n = 0; n < 5; n++)
            {
                if (this.LineSpacingValues[n] < 10)
                {
                    this.LineSpacingValues[n] = lineSpacingDefaultValues[n];
                }
            }
        }

        /// <summary>
        /// Matches the configured name against the default printer's paper sizes case-sensitively,
        /// keeping the last match; with none it builds a "Custom" size from the configured width
        /// and height, which PaperSize takes in hundredths of an inch.
        /// </summary>
        private PaperSize GetPaperSizeFromSettings(string selectedPaperSize)
        {
            PaperSize paperSizeToReturn = null;

            var printerSettings = new System.Drawing.Printing.PrinterSettings();

            foreach (PaperSize ps in printerSettings.PaperSizes)
            {
                if (string.Compare(selectedPaperSize, ps.PaperName, false) == 0)
                {
                    paperSizeToReturn = ps;
                }
            }

            if (paperSizeToReturn == null)
            {
                paperSizeToReturn = new PaperSize("Custom", PrinterSettings.CustomPaperWidth, PrinterSettings.CustomPaperHeight);
            }

            return paperSizeToReturn;
        }

        private void pd_PrintPage(object sender, PrintPageEventArgs e)
        {
            int fontSizeTitle1 = PrinterSettings.FontSizeTitle1;
            int fontSizeTitle2 = PrinterSettings.FontSizeTitle2;
            int fontSizeTicket = PrinterSettings.FontSizeTicket;
            int fontSizeMessage = PrinterSettings.FontSizeMessage;
            int fontSizeTimestamp = PrinterSettings.FontSizeTimestamp;
            int[] lineSpacing = this.LineSpacingValues;

            Font header1Font = new Font("Tahoma", fontSizeTitle1);
            Font header2Font = new Font("Tahoma", fontSizeTitle2);
            Font ticketFont = new Font("Tahoma", fontSizeTicket, FontStyle.Bold);
            Font msgFont = new Font("Tahoma", fontSizeMessage);
            Font timestampFont = new Font("Tahoma", fontSizeTimestamp);

            string timestamp = string.Format("{0:dd/MM/yyyy H:mm:ss}", DateTime.Now);

            int offsetY = 0;

            if (PrinterSettings.PrintLogo && !string.IsNullOrEmpty(PrinterSettings.LogoPath))
            {
                offsetY = PrintImage(e, PrinterSettings.LogoPath, offsetY, PrinterSettings.LogoWidth, PrinterSettings.LogoHeight);
            }

            // Each line starts where the previous one ended plus its gap, e.g. a logo 80 high and
            // a title font 20 high put the second title at 80 + 20 + lineSpacing[0].
            offsetY = PrintLine(this.Title1, offsetY, header1Font, e);
            offsetY = offsetY + lineSpacing[0];

            offsetY = PrintLine(this.Title2, offsetY, header2Font, e);
            offsetY = offsetY + lineSpacing[1];

            offsetY = PrintLine(this.TicketLabel, offsetY, ticketFont, e);
            offsetY = offsetY + lineSpacing[2];

            offsetY = PrintLine(this.Message1, offsetY, msgFont, e);
            offsetY = offsetY + lineSpacing[3];

            offsetY = PrintLine(this.Message2, offsetY, msgFont, e);
            offsetY = offsetY + lineSpacing[4];

            offsetY = PrintLine(timestamp, offsetY, timestampFont, e);

            header1Font.Dispose();
            header2Font.Dispose();
            ticketFont.Dispose();
            msgFont.Dispose();
            timestampFont.Dispose();
        }

        /// <summary>
        /// Draws in a band twice the font height, centred both ways, so the text's middle sits one
        /// font height below offsetY, and returns offsetY plus one font height: offsetY 100 with
        /// height 20 centres the text at 120 and returns 120.
        /// </summary>
        private int PrintLine(string text, int offsetY, Font font, PrintPageEventArgs e)
        {
            StringFormat format = new StringFormat
            {
                LineAlignment = StringAlignment.Center,
                Alignment = StringAlignment.Center,
                Trimming = StringTrimming.None
            };

            int printHeight = (int)font.GetHeight(e.Graphics);
            Rectangle layoutRectangle = new Rectangle(0, offsetY, e.PageBounds.Size.Width, printHeight * 2);

            e.Graphics.DrawString(text, font, Brushes.Black, layoutRectangle, format);

            format.Dispose();

            return offsetY + printHeight;
        }
        
        /// <summary>
        /// Centres the image on the paper width, e.g. paper 300 and logo 200 give x 50, stretches
        /// it to the given size and returns offsetY plus its height with no extra gap.
        /// </summary>
        private int PrintImage(PrintPageEventArgs e, string imagePath, int offsetY, int width, int height)
        {
            Image bitmap = Image.FromFile(imagePath);

            float posY = offsetY;
            float posX = (float)(e.PageSettings.PaperSize.Width - width) / 2;

            RectangleF rectangle = new RectangleF(posX, posY, width, height);

            e.Graphics.DrawImage(bitmap, rectangle);

            bitmap.Dispose();

            return offsetY + height;
        }
        #endregion
    }
}
