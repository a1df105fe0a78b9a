namespace WelsaRio.PrintTicket.Example
{
    /// <summary>
    /// "--paper NAME" saves NAME as the paper in this program's .config, "--logo PATH" turns on
    /// that logo there; five arguments (Title1, Title2, TicketLabel, Message1, Message2) print a
    /// ticket on the default printer.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            if (args.Length == 2 && args[0] == "--paper")
            {
                PrinterSettings.ReadSettings();
                PrinterSettings.SelectedPaperSize = args[1];
                PrinterSettings.SaveSettings();
                return;
            }

            if (args.Length == 2 && args[0] == "--logo")
            {
                PrinterSettings.ReadSettings();
                PrinterSettings.PrintLogo = true;
                PrinterSettings.LogoPath = args[1];
                PrinterSettings.SaveSettings();
                return;
            }

            new PrintTicket
            {
                Title1 = args[0],
                Title2 = args[1],
                TicketLabel = args[2],
                Message1 = args[3],
                Message2 = args[4]
            }.Print();
        }
    }
}
