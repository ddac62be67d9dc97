/*
 * Exercises BabelFishGUI inside a running message loop. Each test builds its inputs in a
 * Workspace: sample filters, zips written by Zip, filter files written by Filters and a copy of
 * the icons archive. It then opens the form and drives it by clicking its UICommands through
 * Gui.Click and by reaching controls and private fields by name through Gui.Get. Results are read
 * back as sorted grid names, the window title, checked or enabled tool-strip items and selected
 * tabs. Start failures are caught by StartError around a direct constructor call. Timers and Until
 * pump messages so that modal dialogs and delayed updates can be handled.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using calravia.BabelFishReaderGUI;
using calravia.common.Exceptions;
using Janus.Windows.EditControls;
using Janus.Windows.GridEX;
using Janus.Windows.UI.CommandBars;
using Janus.Windows.UI.Dock;
using Janus.Windows.UI.Tab;
using Xunit;

namespace BabelFishReaderGUI.Tests
{
    public class WindowTests
    {
        // What gateway 100 of the sample sees (filters_single.xml): its own bus, the lower lines, not 9001.
        private static readonly string[] SeenBy100 = { "Bedroom light", "Bedroom shutter", "First floor coupler", "Ground floor coupler",
            "House gateway", "Kitchen ceiling", "Kitchen switch", "Living room shutter", "Living room thermostat" };

        /// <summary>The names of the records the grid shows, sorted.</summary>
        private static string[] Names(BabelFishGUI form)
        {
            // Each row from Gui.Rows is split on '|', and field 2 is taken as the name, the third
            // column after the blank and Icon ones. An ordinal sort keeps the expected arrays free
            // of culture rules.
            return Gui.Rows(Gui.Get<GridEX>(form, "gridEX1")).Select(r => r.Split('|')[2]).OrderBy(n => n, StringComparer.Ordinal).ToArray();
        }

        /// <summary>The tool-strip item the user sees for one of the form's commands.</summary>
        private static ToolStripItem Item(BabelFishGUI form, string command)
        {
            // The tool-strip items live in the command's private list "items". Only the first one
            // is checked, so a command shown in several places is judged by that one.
            return Gui.Get<List<ToolStripItem>>(Gui.Get<UICommand>(form, command), "items")[0];
        }

        /// <summary>The entries of a combo box, as shown.</summary>
        private static string[] Texts(ComboBox combo)
        {
            // Items are compared by their ToString text, which is what the helper treats as the
            // shown entry.
            return combo.Items.Cast<object>().Select(i => i.ToString()).ToArray();
        }

        /// <summary>Writes a zip of name/content pairs into the workspace.</summary>
        private static string Zip(Workspace ws, string name, params string[] entries)
        {
            string path = Path.Combine(ws.Root, name);
            using (ZipArchive zip = ZipFile.Open(path, ZipArchiveMode.Create))
            {
                // Entries come in name, content pairs, so i steps by 2 and i + 1 is the content.
                // An odd count would fail at the last name.
                for (int i = 0; i < entries.Length; i += 2)
                {
                    // Disposing the writer flushes the text into its entry before the outer using
                    // closes the archive.
                    using (StreamWriter w = new StreamWriter(zip.CreateEntry(entries[i]).Open()))
                        w.Write(entries[i + 1]);
                }
            }
            return path;
        }

        /// <summary>Writes a filters file with these allowed and forbidden key objects and no gateway.</summary>
        private static string Filters(Workspace ws, string allowed, string forbidden)
        {
            // Each non-empty comma piece becomes a ko element: "1001,1002" gives two elements, and
            // "" gives none because Split yields one empty piece, which is dropped.
            Func<string, string> kos = list => string.Concat(list.Split(',').Where(k => k.Length > 0).Select(k => "<ko val=\"" + k + "\"/>"));
            // The file has mode 0 and no gateway element. The tests using it expect the NORMAL
            // title.
            return ws.Write("own_filters.xml", "<filters><allowed_ko>" + kos(allowed) + "</allowed_ko><forbidden_ko>" + kos(forbidden) + "</forbidden_ko><mode>0</mode></filters>");
        }

        /// <summary>A copy of the default icons archive in the workspace, so that the icons are unzipped there.</summary>
        private static string Icons(Workspace ws)
        {
            string path = Path.Combine(ws.Root, "Icons.zip");
            // Overwrite is on, so a second call within the same workspace replaces the copy
            // instead of throwing.
            File.Copy(Path.Combine(Gui.Bin, "Icons.zip"), path, true);
            return path;
        }

        /// <summary>
        /// The message of the BTException the constructor throws (the launcher shows it); removes the icon
        /// and theme folders that a start failing late leaves beside the assembly.
        /// </summary>
        private static string StartError(Workspace ws, string mhz = null, string icons = null, string lang = "en", string brand = "", string gateway = null)
        {
            // A snapshot of the folders beside the assembly, taken before the start, so the
            // cleanup deletes only folders the failed start created.
            string[] before = Directory.GetDirectories(Gui.Bin);
            try
            {
                // The constructor is called directly so the BTException reaches Assert.Throws.
                // Unless overridden, the call uses Gui.Filters, English, no brand, a fresh icons
                // copy and no preselected gateway.
                return Assert.Throws<BTException>(() => new BabelFishGUI(brand, ws.Temp, mhz ?? Gui.Mhz, ws.Logs, 1, Gui.Filters, lang, icons ?? Icons(ws), ws.Dragged, false, gateway)).Message;
            }
            finally
            {
                // Except against the snapshot leaves every folder that existed before untouched.
                foreach (string dir in Directory.GetDirectories(Gui.Bin).Except(before))
                    Directory.Delete(dir, true);
            }
        }

        /// <summary>Runs the message loop until the condition holds or three seconds pass.</summary>
        private static void Until(Func<bool> condition)
        {
            // The condition is tested before each pump, so the loop returns at once if it already
            // holds. On timeout it returns silently and leaves the failure to the caller's
            // assertion.
            DateTime end = DateTime.Now.AddSeconds(3);
            while (!condition() && DateTime.Now < end)
            {
                // DoEvents lets timer ticks and queued handlers run. Without it, the condition
                // could never change on this thread.
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }

        [Fact]
        public void OpenLoadsTheMhzChosenInItsFileDialogUnlessDisabled()
        {
            using (Workspace ws = new Workspace())
            {
                Gui.Run(delegate()
                {
                    // The archive holds one plant.xml with a single bus and two objects keyed 1001
                    // and 9001. This lets the test show that the already loaded filters still
                    // apply to a newly opened file.
                    string other = Zip(ws, "other.mhz", "plant.xml", "<plant><buses><bus id=\"1\" level=\"0\" type=\"1\" description=\"Shop bus\"/></buses><objects>"
                        + "<object id=\"7\" type=\"0\" keyObject=\"1001\" busId=\"1\" busLevel=\"0\" systemId=\"0\" confNumber=\"0\" userDescription=\"Shop light\"/>"
                        + "<object id=\"8\" type=\"0\" keyObject=\"9001\" busId=\"1\" busLevel=\"0\" systemId=\"0\" confNumber=\"0\" userDescription=\"Shop monitor\"/></objects></plant>");
                    string filter = null;
                    Timer timer = new Timer();
                    // The tick polls for the modal dialog form and fills it in. A tick that finds
                    // no dialog leaves the timer running for the next one.
                    timer.Tick += delegate
                    {
                        // Mono's file dialog is a modal form: type the path into it and press its open button.
                        foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "DialogForm").ToList())
                        {
                            timer.Stop();
                            // The dialog form keeps its FileDialog in the private field "owner",
                            // which gives access to the filter string and the name box.
                            FileDialog dialog = Gui.Get<FileDialog>(f, "owner");
                            filter = dialog.Filter;
                            Gui.Get<ComboBox>(dialog, "fileNameComboBox").Text = other;
                            Gui.Get<Button>(dialog, "openSaveButton").PerformClick();
                        }
                    };
                    BabelFishGUI form = Gui.Open(ws, Gui.SingleFilters);
                    try
                    {
                        timer.Start();
                        // The click opens the modal dialog and returns only after the tick has
                        // pressed its open button and the chosen file is loaded.
                        Gui.Click(Gui.Get<UICommand>(form, "Open1"));
                        Assert.Equal("MHZ Files(*.mhz)|*.mhz", filter);
                        // The filters stay: 9001 is forbidden, and without gateway 3001 the window is in normal mode.
                        Assert.Equal("Gateway Configuration Reader - NORMAL - other", form.Text);
                        // Shop monitor is missing because its key object 9001 is in the forbidden
                        // list of the single-gateway filters.
                        Assert.Equal(new[] { "Shop light" }, Names(form));
                    }
                    finally
                    {
                        timer.Dispose();
                        form.Close();
                    }

                    // The tenth argument is true here and false in StartError. With true, the Open
                    // command is expected to be unavailable.
                    form = new BabelFishGUI("", ws.Temp, Gui.Mhz, ws.Logs, 1, Gui.SingleFilters, "en", "", ws.Dragged, true, null);
                    form.Show();
                    try { Assert.False(Item(form, "Open1").Available); }
                    finally { form.Close(); }
                });
            }
        }

        [Fact]
        public void FiltersHideObjectsThatViewHiddenShowsAsForbidden()
        {
            using (Workspace ws = new Workspace())
            {
                Gui.Run(delegate()
                {
                    BabelFishGUI form = Gui.Open(ws, Gui.SingleFilters);
                    try
                    {
                        Assert.Equal(SeenBy100, Names(form));
                        // The first click turns View Hidden on. The second click at the end turns
                        // it back off, and the grid returns to the filtered names.
                        Gui.Click(Gui.Get<UICommand>(form, "ViewHidden1"));
                        Assert.True(((ToolStripMenuItem)Item(form, "ViewHidden1")).Checked);
                        DataRow[] shown = ((DataTable)Gui.Get<GridEX>(form, "gridEX1").DataSource).Rows.Cast<DataRow>().ToArray();
                        // 13 rows: the nine seen by gateway 100 plus the four hidden ones listed
                        // next.
                        Assert.Equal(13, Names(form).Length);
                        // The hidden ones: the other gateway, its garden objects and the forbidden 9001.
                        Assert.Equal(new[] { "Bus monitor", "Garden gateway", "Garden lamp", "Garden switch" },
                            shown.Where(r => !(bool)r["Draggable"]).Select(r => (string)r["UserDescription"]).OrderBy(n => n).ToArray());
                        // The icon name follows Draggable in every row: enabled.ico for visible
                        // objects, forbidden.ico for hidden ones.
                        Assert.True(shown.All(r => (string)r["IconName"] == ((bool)r["Draggable"] ? "enabled.ico" : "forbidden.ico")));
                        Gui.Click(Gui.Get<UICommand>(form, "ViewHidden1"));
                        Assert.Equal(SeenBy100, Names(form));
                    }
                    finally { form.Close(); }

                    // Nothing hidden: View Hidden is disabled.
                    form = Gui.Open(ws, Filters(ws, "", ""));
                    try
                    {
                        // With both lists empty, all 13 objects show and nothing is hidden, so
                        // View Hidden has nothing to reveal.
                        Assert.Equal(13, Names(form).Length);
                        Assert.False(Item(form, "ViewHidden1").Enabled);
                    }
                    finally { form.Close(); }
                });
            }
        }

        [Fact]
        public void WhenBothListsAreGivenOnlyTheAllowedOneCounts()
        {
            // 1001 is both allowed and forbidden. The expected names include the objects of the
            // allowed keys, so the allowed list wins over the forbidden one.
            Gui.WithWindow(ws => Gui.Open(ws, Filters(ws, "1001,1002", "1001")), delegate(Workspace ws, BabelFishGUI form)
            {
                Assert.Equal("Gateway Configuration Reader - NORMAL - sample", form.Text);
                Assert.Equal(new[] { "Bedroom light", "Garden lamp", "Garden switch", "Kitchen ceiling", "Kitchen switch" }, Names(form));
            });
        }

        [Fact]
        public void TwoGatewaysAskForOneAndSelectShowsWhatItSees()
        {
            Gui.WithWindow(ws => Gui.Open(ws, Gui.Filters), delegate(Workspace ws, BabelFishGUI form)
            {
                UIComboBox combo = Gui.Get<UIComboBox>(form, "cbSelGateway");
                UIButton select = Gui.Get<UIButton>(form, "btnSelezionaGateway");
                Assert.Equal("Gateway Configuration Reader - STEPGATEWAY - sample", form.Text);
                // With two gateways and none preselected, the window opens on the gateway
                // selection tab in STEPGATEWAY mode.
                Assert.Same(Gui.Get<UITabPage>(form, "uiTabPageSelectGateway"), Gui.Get<UITab>(form, "uiTab1").SelectedTab);
                Assert.Equal(new[] { "IP gateway - House gateway - (IP gateway)", "Radio gateway - Garden gateway - (Radio gateway)" },
                    Texts(combo));
                // Each gateway entry carries its own image index, matching the two images in the
                // combo's list.
                Assert.Equal(new[] { 0, 1 }, ((ComboBox)combo).Items.Cast<UIComboBoxItem>().Select(i => i.ImageIndex).ToArray());
                Assert.Equal(2, combo.ImageList.Images.Count);

                // Gui.MessageOf captures the message box shown when Select is pressed with no
                // gateway chosen.
                Assert.Equal("Choose a gateway first", Gui.MessageOf(select.PerformClick));

                combo.SelectedIndex = 1;
                // Index 1 is the radio gateway. DoEvents lets the form finish reloading the grid
                // before the names are read.
                select.PerformClick();
                Application.DoEvents();
                Assert.Equal(new[] { "Garden gateway", "Garden lamp", "Garden switch" }, Names(form));
                Assert.Same(Gui.Get<UITabPage>(form, "uiTabPageBus"), Gui.Get<UITab>(form, "uiTab1").SelectedTab);
            });
        }

        [Fact]
        public void APreselectedGatewayIsUsedAtOnceAndAnUnknownOneRefused()
        {
            using (Workspace ws = new Workspace())
            {
                Gui.Run(delegate()
                {
                    // Preselecting gateway 101 skips the selection step, and the grid shows only
                    // what that gateway sees.
                    BabelFishGUI form = Gui.Open(ws, Gui.Filters, gateway: "101");
                    try
                    {
                        // One gateway: no choice to make, so no gateway tab and no Select gateway command.
                        Assert.Equal(new[] { "Garden gateway", "Garden lamp", "Garden switch" }, Names(form));
                        Assert.DoesNotContain(Gui.Get<UITabPage>(form, "uiTabPageSelectGateway"), Gui.Get<UITab>(form, "uiTab1").TabPages.Cast<TabPage>());
                        Assert.False(Item(form, "SelectGateway1").Available);
                    }
                    finally { form.Close(); }

                    // An id that matches no gateway makes the constructor throw instead of opening
                    // the window.
                    Assert.Equal("The selected gateway is not in the configuration", StartError(ws, gateway: "999"));
                });
            }
        }

        [Fact]
        public void ListViewShowsTilesAndGridViewReturns()
        {
            Gui.WithWindow(ws => Gui.Open(ws, Gui.SingleFilters), delegate(Workspace ws, BabelFishGUI form)
            {
                ListView list = Gui.Get<ListView>(form, "listView");
                GridEX grid = Gui.Get<GridEX>(form, "gridEX1");
                Gui.Click(Gui.Get<UICommand>(form, "ListView1"));
                Assert.True(list.Visible);
                Assert.False(grid.Visible);
                Assert.True(((ToolStripMenuItem)Item(form, "ListView1")).Checked);
                Assert.False(((ToolStripMenuItem)Item(form, "GridView1")).Checked);
                // Linked Bus is disabled while the list view is shown and enabled again when the
                // grid view returns.
                Assert.False(Item(form, "LinkedBus1").Enabled);
                Assert.Equal(System.Windows.Forms.View.Tile, list.View);
                Assert.Equal(new Size(32, 32), list.LargeImageList.ImageSize);
                Assert.Equal(SeenBy100, list.Items.Cast<ListViewItem>().Select(i => i.Text).OrderBy(n => n, StringComparer.Ordinal).ToArray());
                ListViewItem ceiling = list.Items.Cast<ListViewItem>().Single(i => i.Text == "Kitchen ceiling");
                // Sub-item 1 of a tile holds the object's type text, and its image key resolves in
                // the 32-by-32 image list.
                Assert.Equal("Light actuator", ceiling.SubItems[1].Text);
                Assert.NotNull(list.LargeImageList.Images[ceiling.ImageKey]);

                Gui.Click(Gui.Get<UICommand>(form, "GridView1"));
                Assert.False(list.Visible);
                Assert.True(grid.Visible);
                Assert.False(((ToolStripMenuItem)Item(form, "ListView1")).Checked);
                Assert.True(((ToolStripMenuItem)Item(form, "GridView1")).Checked);
                Assert.True(Item(form, "LinkedBus1").Enabled);
            });
        }

        [Fact]
        public void FilterBarFiltersByNameOnEnterAndByDescriptionOnFilterAndResetClears()
        {
            Gui.WithWindow(ws => Gui.Open(ws, Gui.SingleFilters), delegate(Workspace ws, BabelFishGUI form)
            {
                TextBox name = Gui.Get<UICommand>(form, "NameTextBox1").GetTextBox();
                TextBox description = Gui.Get<UICommand>(form, "DescTextBox1").GetTextBox();
                name.Text = "light";
                // Enter is delivered through the text box's protected OnKeyDown, reached by
                // Gui.Call, because the name filter applies on that key.
                Gui.Call(name, "OnKeyDown", new KeyEventArgs(Keys.Enter));
                Assert.Equal(new[] { "Bedroom light", "Kitchen ceiling" }, Names(form));

                // Reset empties the name box and brings back all the names seen by gateway 100.
                Gui.Click(Gui.Get<UICommand>(form, "ResetFiltersButton1"));
                Assert.Equal("", name.Text);
                Assert.Equal(SeenBy100, Names(form));

                description.Text = "kitchen";
                // The description filter applies when Filter is clicked, and it matches "kitchen"
                // case-insensitively.
                Gui.Click(Gui.Get<UICommand>(form, "FilterButton1"));
                Assert.Equal(new[] { "Kitchen ceiling", "Kitchen switch" }, Names(form));
            });
        }

        [Fact]
        public void KeyConfComboOffersItsValuesAndFiltersByConfThenValue()
        {
            Gui.WithWindow(ws => Gui.Open(ws, Gui.SingleFilters), delegate(Workspace ws, BabelFishGUI form)
            {
                UIComboBox conf = Gui.Get<UICommand>(form, "KeyConfCombo1").GetUIComboBox();
                UIComboBox value = Gui.Get<UICommand>(form, "KeyValueCombo1").GetUIComboBox();
                // The confs of the objects shown (the garden lamp's Dimmer=1 is not among them twice).
                Assert.Equal(new[] { "Dimmer", "Mode", "Scene", "Setpoint" }, Texts(conf));
                // Choosing a conf fills the value combo with that conf's values. Filtering on the
                // conf alone keeps both objects that have it.
                conf.SelectedIndex = 0;
                Assert.Equal(new[] { "0", "1" }, Texts(value));
                Gui.Click(Gui.Get<UICommand>(form, "FilterButton1"));
                Assert.Equal(new[] { "Bedroom light", "Kitchen ceiling" }, Names(form));

                // Adding value index 1 narrows the result to the object with that conf value.
                value.SelectedIndex = 1;
                Gui.Click(Gui.Get<UICommand>(form, "FilterButton1"));
                Assert.Equal(new[] { "Kitchen ceiling" }, Names(form));

                // Reset clears the conf selection, empties the value combo and restores the full
                // list.
                Gui.Click(Gui.Get<UICommand>(form, "ResetFiltersButton1"));
                Assert.Null(conf.SelectedItem);
                Assert.Empty(Texts(value));
                Assert.Equal(SeenBy100, Names(form));
            });
        }

        [Fact]
        public void VersionPinAndClock()
        {
            Gui.WithWindow(ws => Gui.Open(ws, Gui.SingleFilters), delegate(Workspace ws, BabelFishGUI form)
            {
                Assert.Equal("Core version 1.0.0.0 - GUI version 1.0.0", Gui.MessageOf(() => Gui.Click(Gui.Get<UICommand>(form, "Version1"))));

                // Pin toggles TopMost. The second click shows that pressing it again releases the
                // window.
                Gui.Click(Gui.Get<UICommand>(form, "Pin1"));
                Assert.True(form.TopMost);
                Assert.True(((ToolStripButton)Item(form, "Pin1")).Checked);
                Gui.Click(Gui.Get<UICommand>(form, "Pin1"));
                Assert.False(form.TopMost);

                StatusBarPanel clock = Gui.Get<StatusBar>(form, "uiStatusBar1").Panels[0];
                // The clock panel is filled by the form itself, so messages are pumped until it
                // shows text.
                Until(() => !string.IsNullOrEmpty(clock.Text));
                DateTime now = DateTime.Now;
                // Both the current minute and the previous one are accepted, because the minute
                // can change between the clock update and this read.
                Assert.Contains(clock.Text, new[] { now, now.AddMinutes(-1) }.Select(t => t.ToString("dd/MM/yyyy HH:mm")));
            });
        }

        [Fact]
        public void ArabicLaysTheWindowOutRightToLeft()
        {
            Gui.WithWindow(ws => Gui.Open(ws, Gui.SingleFilters, "ar"), delegate(Workspace ws, BabelFishGUI form)
            {
                Assert.Equal("قارئ إعدادات البوابة - بوابة متدرجة - sample", form.Text);
                Assert.Equal(RightToLeft.Yes, form.RightToLeft);
                // The navigation panel sits right of the objects.
                Assert.True(Gui.Get<UIPanel>(form, "uiPanel0").Left > Gui.Get<Panel>(form, "panel1").Left);
            });
        }

        [Fact]
        public void BrandCodeLoadsItsThemeAndAMissingThemeOrLanguageIsAnError()
        {
            // The brand's theme archive is placed beside the assembly under the name
            // theme_wtest.zip. The finally block deletes it so no other test finds it.
            string brandZip = Path.Combine(Gui.Bin, "theme_wtest.zip");
            using (Workspace ws = new Workspace())
            {
                try
                {
                    File.Copy(Zip(ws, "theme_wtest.zip", "theme.xml", "<theme><standardForm><buttons backColor=\"#FF0000\"/></standardForm></theme>"), brandZip);
                    Gui.Run(delegate()
                    {
                        BabelFishGUI form = Gui.Open(ws, Gui.SingleFilters, brand: "wtest");
                        // The theme sets the buttons' back colour to #FF0000, compared as ARGB so
                        // a named colour and a plain one compare equal.
                        try { Assert.Equal(Color.FromArgb(255, 0, 0).ToArgb(), Gui.Get<UIButton>(form, "btnSelezionaGateway").BackColor.ToArgb()); }
                        finally { form.Close(); }

                        // A brand with no theme archive and an unknown language code each stop the
                        // start with their own message.
                        Assert.Equal("Unable to start the reader window", StartError(ws, brand: "nosuchbrand"));
                        Assert.StartsWith("Unable to initialize the Language xx", StartError(ws, lang: "xx"));
                    });
                }
                finally { File.Delete(brandZip); }
            }
        }

        [Fact]
        public void CloseRemovesTheIconAndThemeFoldersAndRaisesClosed()
        {
            using (Workspace ws = new Workspace())
            {
                Gui.Run(delegate()
                {
                    bool closed = false;
                    BabelFishGUI form = Gui.Open(ws, Gui.SingleFilters);
                    form.FormGUIClosedEvent += delegate { closed = true; };
                    // The icon and theme folders are read from the private fields _iconPath and
                    // _templateTempFolder while the form is open.
                    string[] folders = { Gui.Get<string>(form, "_iconPath"), Gui.Get<string>(form, "_templateTempFolder") };
                    Assert.True(folders.All(Directory.Exists));
                    form.Close();
                    // DoEvents lets the close finish, so the closed event has fired and the
                    // folders are removed before the checks.
                    Application.DoEvents();
                    Assert.True(closed);
                    Assert.DoesNotContain(folders, Directory.Exists);
                });
            }
        }

        [Fact]
        public void BadIconsOrMhzStopTheStartWithTheirMessage()
        {
            using (Workspace ws = new Workspace())
            {
                Gui.Run(delegate()
                {
                    string none = Path.Combine(ws.Root, "none.zip");
                    // The cases are a missing icons archive, an archive with no icons.xml, an
                    // icons.xml that fails validation, and an mhz that is not a zip. Each has its
                    // own message naming the file.
                    Assert.Equal("The icons archive does not exist: " + none, StartError(ws, icons: none));
                    string message = StartError(ws, icons: Zip(ws, "noindex.zip", "readme.txt", "no index"));
                    Assert.True(message.StartsWith("The icons archive holds no icon index: " + ws.Root) && message.EndsWith("icons.xml"), message);
                    message = StartError(ws, icons: Zip(ws, "badindex.zip", "icons.xml", "<icons><object keyObject=\"1001\"/></icons>"));
                    Assert.True(message.StartsWith("The icon index is not valid: " + ws.Root) && message.EndsWith("icons.xml"), message);
                    string bad = ws.Write("bad.mhz", "not a zip");
                    Assert.Equal("Unable to read the configuration file: " + bad, StartError(ws, mhz: bad));
                });
            }
        }

        [Fact]
        public void WithoutMhzOnlyOpenVersionAndPinAreEnabled()
        {
            // A missing mhz does not stop the start: the window opens with the bare title and most
            // commands disabled.
            Gui.WithWindow(ws => Gui.Open(ws, Gui.SingleFilters, mhz: Path.Combine(ws.Root, "missing.mhz")), delegate(Workspace ws, BabelFishGUI form)
            {
                Assert.Equal("Gateway Configuration Reader", form.Text);
                string[] commands = { "Open1", "Version1", "Pin1", "View1", "ListView1", "ViewHidden1", "LinkedBus1", "Rooms1", "NameTextBox1", "KeyConfCombo1", "FilterButton1", "ResetFiltersButton1" };
                // Where keeps the array's order, so only Open, Version and Pin are expected among
                // the enabled commands, in that order.
                Assert.Equal(new[] { "Open1", "Version1", "Pin1" }, commands.Where(c => Item(form, c).Enabled).ToArray());
                Assert.False(Gui.Get<UITabPage>(form, "uiTabPageBus").Enabled);
            });
        }
    }
}
