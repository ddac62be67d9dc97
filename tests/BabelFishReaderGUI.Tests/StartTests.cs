/*
 * Starts the reader through its program entry point instead of the form's constructor. The private
 * Main helper finds the non-public static Program.Main in the form's assembly and invokes it with
 * a string array. The first test starts a timer inside Gui.Run before calling Main. When the timer
 * ticks, it reads the open window's title, grid headers and object ids, then closes the window,
 * and the test checks the captured values afterwards. The second test checks the error raised when
 * Main gets no arguments.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using calravia.BabelFishReaderGUI;
using calravia.common.Exceptions;
using Janus.Windows.GridEX;
using Xunit;

namespace BabelFishReaderGUI.Tests
{
    public class StartTests
    {
        /// <summary>
        /// The params array is wrapped in an object array so Invoke passes it as Main's single
        /// string[] parameter instead of spreading it over several parameters.
        /// </summary>
        private static void Main(params string[] args)
        {
            typeof(BabelFishGUI).Assembly.GetType("calravia.BabelFishReaderGUI.Program")
                .GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { args });
        }

        [Fact]
        public void ProgramMainOpensTheWindowOnTheSampleFromItsArguments()
        {
            using (Workspace ws = new Workspace())
            {
                string title = null;
                string[] headers = null;
                int[] ids = null;
                Gui.Run(delegate()
                {
                    Timer timer = new Timer();
                    timer.Tick += delegate
                    {
                        // Stopping first keeps a second tick from reading a form that is already
                        // closing.
                        timer.Stop();
                        BabelFishGUI form = Application.OpenForms.OfType<BabelFishGUI>().Single();
                        GridEX grid = Gui.Get<GridEX>(form, "gridEX1");
                        title = form.Text;
                        headers = grid.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText).ToArray();
                        // ObjectId is read from the table as a string, so it is parsed and sorted,
                        // which makes the check independent of row order.
                        ids = ((System.Data.DataTable)grid.DataSource).Rows.Cast<System.Data.DataRow>().Select(r => int.Parse((string)r["ObjectId"])).OrderBy(i => i).ToArray();
                        form.Close();
                    };
                    // Starting the timer before Main is invoked lets the tick fire while Main's
                    // window is open. The captured values are asserted only after Gui.Run returns.
                    timer.Start();
                    // The arguments appear in the constructor's order without the leading brand:
                    // temp folder, mhz, logs, "1", filters, language, an empty icons path, dragged
                    // folder and "false".
                    Main(ws.Temp, Gui.Mhz, ws.Logs, "1", Gui.SingleFilters, "en", "", ws.Dragged, "false");
                });

                Assert.Equal("Gateway Configuration Reader - STEPGATEWAY - sample", title);
                Assert.Equal(new[] { "", "Icon", "Name", "Key object", "Type", "Bus group", "Room", "System", "Bus" }, headers);
                // The one gateway (100) sees its own bus and the lower lines; 9001 is forbidden.
                Assert.Equal(new[] { 10, 11, 12, 13, 20, 21, 30, 31, 100 }, ids);
            }
        }

        [Fact]
        public void ProgramMainWithoutArgumentsUsesItsOwnValues()
        {
            // Invoke wraps what the program throws in a TargetInvocationException, so the expected
            // message is looked for two InnerException levels down.
            Exception ex = Assert.ThrowsAny<Exception>(() => Gui.Run(() => Main()));
            Assert.Contains("The folder for dragged objects does not exist: c:\\BabelFish\\Logs", ex.InnerException.InnerException.Message);
        }
    }
}
