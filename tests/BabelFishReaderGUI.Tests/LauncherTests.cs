/*
 * Tests the launcher that owns the reader window. It covers each ShowDialog overload, a failing
 * open, hide, show, pin, Activate and filter reloads. Results are checked through the window's
 * private fields and the ids in its grid's data table. Each test runs on Gui.Run's STA thread in a
 * fresh Workspace and pumps messages with Application.DoEvents after launcher calls, so the window
 * reflects them before it is read. WhileMinimised stands in for a window manager through raw Xlib
 * calls, so a minimise and a later restore can be observed under Xvfb.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using calravia.BabelFishReaderGUI;
using Janus.Windows.GridEX;
using Janus.Windows.UI.CommandBars;
using Xunit;

namespace BabelFishReaderGUI.Tests
{
    public class LauncherTests
    {
        private const string Title = "Gateway Configuration Reader";
        /// <summary>
        /// Windows opened on the sample file show this title; openers given no data file show Title
        /// alone.
        /// </summary>
        private const string SampleTitle = Title + " - STEPGATEWAY - sample";
        // What gateway 100 (key object 3001) sees of the sample, 9001 left out.
        private const string House = "10,11,12,13,20,21,30,31,100";

        /// <summary>The launcher's window.</summary>
        private static BabelFishGUI Form(BabelFishGUILauncher launcher)
        {
            // The window is read from the launcher's private field, so calling this again after
            // close and Activate returns the new window.
            return Gui.Get<BabelFishGUI>(launcher, "BFGUIForm");
        }

        /// <summary>The ids of the objects the window lists, sorted.</summary>
        private static string Ids(BabelFishGUI form)
        {
            DataTable table = Gui.Get<GridEX>(form, "gridEX1").DataSource as DataTable;
            // ObjectId is stored as text and parsed so ids sort as numbers, putting 100 after 31
            // rather than after 10; without a data table the result is empty.
            return table == null ? "" : string.Join(",", table.Rows.Cast<DataRow>().Select(r => int.Parse((string)r["ObjectId"])).OrderBy(i => i));
        }

        /// <summary>Filters of the test's own: both gateways (step mode), 1002 (object 11) forbidden.</summary>
        private static string OtherFilters(Workspace ws)
        {
            // Written into the workspace so the launcher can load it by path like any filters
            // file.
            return ws.Write("other.xml", "<filters><forbidden_ko><ko val=\"1002\"/><ko val=\"9001\"/></forbidden_ko><mode>1</mode><gateways>"
                + "<gateway><key_object>3001</key_object><go_to_bus_in>0</go_to_bus_in></gateway>"
                + "<gateway><key_object>3002</key_object><go_to_bus_in>0</go_to_bus_in></gateway></gateways></filters>");
        }

        /// <summary>
        /// Xlib entry points used only by WhileMinimised; display, window and atom handles are
        /// passed as IntPtr.
        /// </summary>
        [DllImport("libX11.so.6")] private static extern IntPtr XOpenDisplay(IntPtr name);
        [DllImport("libX11.so.6")] private static extern int XCloseDisplay(IntPtr display);
        [DllImport("libX11.so.6")] private static extern IntPtr XInternAtom(IntPtr display, string name, bool onlyIfExists);
        [DllImport("libX11.so.6")] private static extern int XQueryTree(IntPtr display, IntPtr window, out IntPtr root, out IntPtr parent, out IntPtr children, out int count);
        [DllImport("libX11.so.6")] private static extern int XFree(IntPtr data);
        [DllImport("libX11.so.6")] private static extern int XSelectInput(IntPtr display, IntPtr window, IntPtr mask);
        [DllImport("libX11.so.6")] private static extern int XChangeProperty(IntPtr display, IntPtr window, IntPtr property, IntPtr type, int format, int mode, IntPtr[] data, int count);
        [DllImport("libX11.so.6")] private static extern int XDeleteProperty(IntPtr display, IntPtr window, IntPtr property);
        [DllImport("libX11.so.6")] private static extern int XMapWindow(IntPtr display, IntPtr window);
        [DllImport("libX11.so.6")] private static extern int XUnmapWindow(IntPtr display, IntPtr window);
        [DllImport("libX11.so.6")] private static extern int XSync(IntPtr display, bool discard);
        [DllImport("libX11.so.6")] private static extern int XPending(IntPtr display);
        [DllImport("libX11.so.6")] private static extern int XNextEvent(IntPtr display, long[] xevent);

        /// <summary>
        /// Plays the window manager that Xvfb lacks: minimises the window (its frame, the window below
        /// the root, marked hidden and unmapped), runs the action, then restores the frame if a request
        /// to activate it (_NET_ACTIVE_WINDOW, how Mono restores a window) reached the root meanwhile.
        /// </summary>
        private static void WhileMinimised(Form form, Action action)
        {
            // A separate connection to the default display, opened by passing a null name; it sees
            // the same windows as the form.
            IntPtr display = XOpenDisplay(IntPtr.Zero), root, frame, children;
            int count;
            // The parent that XQueryTree returns is taken as the frame; the children list is not
            // used and is freed at once.
            XQueryTree(display, form.Handle, out root, out frame, out children, out count);
            XFree(children);
            IntPtr state = XInternAtom(display, "_NET_WM_STATE", false);
            // 1 << 19 is SubstructureNotifyMask, so client messages sent to the root with that
            // mask are queued on this connection.
            XSelectInput(display, root, (IntPtr)(1 << 19));
            // Replaces (mode 0) the frame's _NET_WM_STATE with one 32-bit atom,
            // _NET_WM_STATE_HIDDEN, before unmapping the frame.
            XChangeProperty(display, frame, state, XInternAtom(display, "ATOM", false), 32, 0, new[] { XInternAtom(display, "_NET_WM_STATE_HIDDEN", false) }, 1);
            XUnmapWindow(display, frame);
            // XSync flushes the requests and waits for the server to handle them, so the action
            // sees the window already minimised.
            XSync(display, false);
            action();
            // DoEvents lets the form send any restore request the action caused, and the following
            // XSync makes sure it reached the server before the queue is drained.
            Application.DoEvents();
            XSync(display, false);
            // 24 longs is the size of an XEvent; for a client message on a 64-bit build, index 0
            // holds the type, 4 the window and 5 the message type.
            long[] xevent = new long[24];
            while (XPending(display) > 0)
            {
                XNextEvent(display, xevent);
                // Type 33 is ClientMessage; only one that names the frame and _NET_ACTIVE_WINDOW
                // restores it, and every other queued event is dropped.
                if ((int)xevent[0] == 33 && xevent[4] == (long)frame && xevent[5] == (long)XInternAtom(display, "_NET_ACTIVE_WINDOW", false))
                {
                    // Removing the hidden state and mapping the frame again is what the form then
                    // reports as Normal.
                    XDeleteProperty(display, frame, state);
                    XMapWindow(display, frame);
                }
            }
            XCloseDisplay(display);
        }

        /// <summary>
        /// Opens through the ten-argument ShowDialog with the workspace folders and fails the test
        /// at once if it returns false.
        /// </summary>
        private static BabelFishGUILauncher Open(Workspace ws, string filters)
        {
            BabelFishGUILauncher launcher = new BabelFishGUILauncher();
            Assert.True(launcher.ShowDialog(ws.Temp, Gui.Mhz, ws.Logs, 1, filters, "en", "", ws.Dragged, false, ""));
            // DoEvents lets the new window finish showing before callers read it.
            Application.DoEvents();
            return launcher;
        }

        [Fact]
        public void LauncherOpensTheSampleTellsItsVersionsAndClosesWithTheEvent()
        {
            Gui.Run(delegate()
            {
                using (Workspace ws = new Workspace())
                {
                    BabelFishGUILauncher launcher = Open(ws, Gui.SingleFilters);
                    int closed = 0;
                    // Subscribed after opening, so only the close below can raise it.
                    launcher.BFGUIFormHasClosed += delegate { closed++; };
                    BabelFishGUI form = Form(launcher);
                    Assert.True(form.Visible);
                    Assert.Equal(BabelFishGUIState.OpenVisible, form.GUIState);
                    Assert.Equal(SampleTitle, form.Text);
                    Assert.Equal(House, Ids(form));
                    // The core version must match the version of the referenced core assembly.
                    Assert.Equal(typeof(calravia.common.babelfishreader.core.babelfishreader).Assembly.GetName().Version.ToString(), launcher.getCoreVersion());
                    Assert.Equal("1.0.0", launcher.getGUIVersion());

                    // close raises BFGUIFormHasClosed once, marks the window Closed and disposes
                    // it.
                    launcher.close();
                    Application.DoEvents();
                    Assert.Equal(1, closed);
                    Assert.Equal(BabelFishGUIState.Closed, form.GUIState);
                    Assert.True(form.IsDisposed);
                }
            });
        }

        [Fact]
        public void EveryShowDialogFormOpensTheWindowWithTheDefaultsFilledIn()
        {
            Gui.Run(delegate()
            {
                using (Workspace ws = new Workspace())
                {
                    BabelFishGUILauncher l = new BabelFishGUILauncher();
                    // Short names keep the opener table readable.
                    string s = Gui.SingleFilters, m = Gui.Mhz, d = ws.Dragged;
                    // Each form, what it shows, and whether the temp and log folders are the defaults.
                    var forms = new List<Tuple<Func<bool>, string, bool>>
                    {
                        Tuple.Create<Func<bool>, string, bool>(() => l.ShowDialog("en", "", false), Title, true),
                        Tuple.Create<Func<bool>, string, bool>(() => l.ShowDialog("en", "", s, false), Title, true),
                        Tuple.Create<Func<bool>, string, bool>(() => l.ShowDialog(m, "en", "", s, false), SampleTitle, true),
                        Tuple.Create<Func<bool>, string, bool>(() => l.ShowDialog(m, "en", "", s, d, false), SampleTitle, true),
                        Tuple.Create<Func<bool>, string, bool>(() => l.ShowDialog("", m, "en", "", s, d, false), SampleTitle, true),
                        Tuple.Create<Func<bool>, string, bool>(() => { l.ShowDialog(m, "en", "", s, d, false, "100"); return true; }, SampleTitle, true),
                        Tuple.Create<Func<bool>, string, bool>(() => l.ShowDialog("", ws.Temp, m, ws.Logs, 1, s, "en", d, false, ""), SampleTitle, false),
                        Tuple.Create<Func<bool>, string, bool>(() => l.ShowDialog("", "", m, "", 2, s, "en", "", d, false, ""), SampleTitle, true),
                    };
                    // Holds the window from the previous opener, so each new window can be checked
                    // to be a different object and the old one to be disposed.
                    BabelFishGUI previous = null;
                    foreach (var f in forms)
                    {
                        // Every opener must report success.
                        Assert.True(f.Item1());
                        Application.DoEvents();
                        BabelFishGUI form = Form(l);
                        // Four facts are joined into one string so that a failure shows all of
                        // them at once: new window, visible, title, listed ids.
                        string shown = string.Join("|", form != previous, form.Visible, form.Text, Ids(form));
                        // Openers given no data file show the bare title and no ids; all others
                        // show the nine ids of House.
                        Assert.Equal(string.Join("|", true, true, f.Item2, f.Item2 == Title ? "" : House), shown);
                        // The window opened before is closed by the next ShowDialog.
                        Assert.True(previous == null || previous.IsDisposed);
                        // Only the opener given the workspace's temp and log folders keeps them;
                        // every other opener, including one given empty strings, falls back to
                        // CORE_TEMP and LOGS beside the assembly.
                        Assert.Equal(f.Item3 ? Path.Combine(Gui.Bin, "CORE_TEMP") : ws.Temp, Gui.Get<string>(form, "_tempPath"));
                        Assert.Equal(f.Item3 ? Path.Combine(Gui.Bin, "LOGS") : ws.Logs, Gui.Get<string>(form, "_logFilePath"));
                        Assert.Equal(1, Gui.Get<int>(form, "_logLevel"));
                        // Every opener is expected to end with Icons.zip beside the assembly as
                        // its icon file.
                        Assert.Equal(Path.Combine(Gui.Bin, "Icons.zip"), Gui.Get<string>(form, "_iconZipFile"));
                        previous = form;
                    }
                    // Closes the last window; each earlier one was already disposed by the next
                    // ShowDialog.
                    l.close();
                }
            });
        }

        [Fact]
        public void AShowDialogThatFailsShowsItsErrorAndReturnsFalse()
        {
            Gui.Run(delegate()
            {
                using (Workspace ws = new Workspace())
                {
                    // A folder under the workspace that is never created.
                    string missing = Path.Combine(ws.Root, "missing");
                    bool opened = true;
                    // opened starts as true, so the assertion below shows that ShowDialog itself
                    // returned false; MessageOf closes the error box and returns its text.
                    string message = Gui.MessageOf(() => opened = new BabelFishGUILauncher().ShowDialog(ws.Temp, Gui.Mhz, ws.Logs, 1, Gui.SingleFilters, "en", "", missing, false, ""));
                    Assert.False(opened);
                    // The message ends with the path that was given.
                    Assert.Equal("The folder for dragged objects does not exist: " + missing, message);
                }
            });
        }

        [Fact]
        public void HideShowAndTopLevelPins()
        {
            Gui.Run(delegate()
            {
                using (Workspace ws = new Workspace())
                {
                    BabelFishGUILauncher launcher = Open(ws, Gui.SingleFilters);
                    BabelFishGUI form = Form(launcher);
                    // hide keeps the window open as OpenHidden but invisible, and show returns it
                    // to OpenVisible.
                    launcher.hide();
                    Application.DoEvents();
                    Assert.Equal(BabelFishGUIState.OpenHidden, form.GUIState);
                    Assert.False(form.Visible);
                    launcher.show();
                    Application.DoEvents();
                    Assert.Equal(BabelFishGUIState.OpenVisible, form.GUIState);
                    Assert.True(form.Visible);

                    // topLevel(true) both makes the window topmost and checks the Pin command, so
                    // the tool bar matches the window.
                    launcher.topLevel(true);
                    Assert.True(form.TopMost);
                    Assert.Equal(Janus.Windows.UI.InheritableBoolean.True, Gui.Get<UICommand>(form, "Pin1").Checked);
                    launcher.close();
                }
            });
        }

        [Fact]
        public void ActivateReopensAClosedWindowShowsAHiddenOneAndRestoresAMinimisedOne()
        {
            Gui.Run(delegate()
            {
                using (Workspace ws = new Workspace())
                {
                    BabelFishGUILauncher launcher = Open(ws, Gui.SingleFilters);
                    BabelFishGUI first = Form(launcher);
                    launcher.close();
                    Application.DoEvents();
                    // After close, Activate builds a new window from the values last passed to
                    // ShowDialog: same title, ids and dragged folder.
                    launcher.Activate();
                    Application.DoEvents();
                    BabelFishGUI form = Form(launcher);
                    Assert.NotSame(first, form);
                    Assert.Equal(BabelFishGUIState.OpenVisible, form.GUIState);
                    Assert.True(form.Visible);
                    Assert.Equal(SampleTitle, form.Text);
                    Assert.Equal(House, Ids(form));
                    Assert.Equal(ws.Dragged, Gui.Get<string>(form, "_draggedObjectFilePath"));

                    launcher.hide();
                    // Activate on a hidden window makes it visible again.
                    launcher.Activate();
                    Application.DoEvents();
                    Assert.Equal(BabelFishGUIState.OpenVisible, form.GUIState);
                    Assert.True(form.Visible);

                    // Inside WhileMinimised the window reports Minimized; Activate then asks for
                    // it to be restored, and the launcher keeps the same window.
                    WhileMinimised(form, delegate()
                    {
                        Application.DoEvents();
                        Assert.Equal(FormWindowState.Minimized, form.WindowState);
                        launcher.Activate();
                    });
                    Application.DoEvents();
                    Assert.Equal(FormWindowState.Normal, form.WindowState);
                    Assert.Same(form, Form(launcher));
                    launcher.close();
                }
            });
        }

        [Fact]
        public void FilterReloadsWithTheSameGatewayAndIsKeptForAClosedWindow()
        {
            Gui.Run(delegate()
            {
                using (Workspace ws = new Workspace())
                {
                    BabelFishGUILauncher launcher = Open(ws, Gui.SingleFilters);
                    BabelFishGUI form = Form(launcher);
                    // The other filters name both gateways, but the window keeps 100, and 11 goes.
                    launcher.SetFilter(OtherFilters(ws));
                    Application.DoEvents();
                    Assert.Same(form, Form(launcher));
                    // Object 11 drops out while the other eight ids stay, and the window object
                    // itself is kept.
                    Assert.Equal("10,12,13,20,21,30,31,100", Ids(form));

                    launcher.close();
                    Application.DoEvents();
                    // With the window closed, the new filters file is recorded and used by the
                    // next Activate.
                    launcher.SetFilter(Gui.Filters);
                    launcher.Activate();
                    Application.DoEvents();
                    form = Form(launcher);
                    Assert.Equal(Gui.Filters, Gui.Get<string>(form, "_xmlFiltersFile"));
                    // With the full filters file the reopened window lists no ids.
                    Assert.Equal("", Ids(form));
                    launcher.close();
                }
            });
        }
    }
}
