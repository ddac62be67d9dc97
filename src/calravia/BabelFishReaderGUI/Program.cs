/*
 * Starts the application: sets visual styles and text rendering, then runs the main form, which
 * receives its folders, configuration and filters files, language code and icon archive as
 * constructor arguments, taken from the command line when it has any.
 */
using System;
using System.Windows.Forms;

namespace calravia.BabelFishReaderGUI
{
    static class Program
    {
        /// <summary>
        /// Punto di ingresso principale dell'applicazione.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // Given arguments are the constructor's own values, in its order; the tenth (the
            // preselected gateway) may be left out.
            if (args.Length > 0)
                Application.Run(new BabelFishGUI(args[0], args[1], args[2], int.Parse(args[3]), args[4], args[5], args[6], args[7], bool.Parse(args[8]), args.Length > 9 ? args[9] : null));
            else
                Application.Run(new BabelFishGUI("C:\\BabelFish\\Dragged", "C:\\BabelFish\\MHZ\\2e3.MHZ", "c:\\BabelFish\\Logs", 1, @"C:\BabelFish\Filters\filters.xml", "en", @"C:\BabelFish\Icons\Icons.zip", "c:\\BabelFish\\Logs", false, null));
        }
    }
}
