/*
 * Starts the application: sets visual styles and text rendering, then runs the main form, which
 * receives its folders, configuration and filters files, language code and icon archive as
 * constructor arguments.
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
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            Application.Run(new BabelFishGUI("C:\\BabelFish\\Dragged", "C:\\BabelFish\\MHZ\\2e3.MHZ", "c:\\BabelFish\\Logs", 1, @"C:\BabelFish\Filters\filters.xml", "en", @"C:\BabelFish\Icons\Icons.zip", "c:\\BabelFish\\Logs", false, null));
        }
    }
}
