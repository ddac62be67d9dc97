/*
 * Test helpers: run window code on an STA thread, open the reader window on the sample the way
 * its callers do, reach the form's private parts, click tool-bar commands, answer message boxes
 * and end drags (Mono's drag loop waits for the mouse, so a click over the window ends it).
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using calravia.BabelFishReaderGUI;
using Janus.Windows.GridEX;
using Janus.Windows.UI.CommandBars;

namespace BabelFishReaderGUI.Tests
{
    /// <summary>
    /// A fresh folder with the temp, logs and dragged folders the window is given; removed at the end.
    /// </summary>
    sealed class Workspace : IDisposable
    {
        public readonly string Root = Path.Combine(Path.GetTempPath(), "bf-test-" + Guid.NewGuid().ToString("N"));

        public Workspace()
        {
            Directory.CreateDirectory(this.Temp);
            Directory.CreateDirectory(this.Logs);
            Directory.CreateDirectory(this.Dragged);
        }

        public string Temp { get { return Path.Combine(this.Root, "temp"); } }
        public string Logs { get { return Path.Combine(this.Root, "logs"); } }
        public string Dragged { get { return Path.Combine(this.Root, "dragged"); } }

        /// <summary>Writes a file of the test's own into the workspace and returns its path.</summary>
        public string Write(string name, string content)
        {
            string path = Path.Combine(this.Root, name);
            File.WriteAllText(path, content);
            return path;
        }

        public void Dispose()
        {
            try { Directory.Delete(this.Root, true); }
            catch (IOException) { }
        }
    }

    static class Gui
    {
        public static readonly string Bin = Path.GetDirectoryName(typeof(BabelFishGUI).Assembly.Location);
        public static readonly string Mhz = Path.Combine(Bin, "sample", "sample.mhz");
        public static readonly string Filters = Path.Combine(Bin, "sample", "filters.xml");
        public static readonly string SingleFilters = Path.Combine(Bin, "sample", "filters_single.xml");

        /// <summary>Runs the body on a new STA thread, as Windows Forms wants, and rethrows its failure.</summary>
        public static void Run(Action body)
        {
            Exception failure = null;
            Thread thread = new Thread(delegate()
            {
                try { body(); }
                catch (Exception ex) { failure = ex; }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            if (failure != null)
                throw new Exception(failure.Message, failure);
        }

        /// <summary>Builds the window with the constructor's values and shows it.</summary>
        public static BabelFishGUI Open(Workspace ws, string filters, string lang = "en", string gateway = null, string mhz = null, string icons = "", string brand = "")
        {
            BabelFishGUI form = new BabelFishGUI(brand, ws.Temp, mhz ?? Mhz, ws.Logs, 1, filters, lang, icons, ws.Dragged, false, gateway);
            form.Show();
            Application.DoEvents();
            return form;
        }

        /// <summary>
        /// In a fresh workspace on an STA thread, opens the window with the opener, runs the body on it
        /// and closes it, even when the body fails.
        /// </summary>
        public static void WithWindow(Func<Workspace, BabelFishGUI> open, Action<Workspace, BabelFishGUI> body)
        {
            Run(delegate()
            {
                using (Workspace ws = new Workspace())
                {
                    BabelFishGUI form = open(ws);
                    try { body(ws, form); }
                    finally { form.Close(); }
                }
            });
        }

        /// <summary>Reads a private field.</summary>
        public static T Get<T>(object target, string field)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (f != null)
                    return (T)f.GetValue(target);
            }
            throw new MissingFieldException(target.GetType().Name, field);
        }

        /// <summary>Calls a private or protected method by name and argument count.</summary>
        public static object Call(object target, string method, params object[] args)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
                if (m != null)
                    return m.Invoke(target, args);
            }
            throw new MissingMethodException(target.GetType().Name, method);
        }

        /// <summary>Clicks a tool-bar command as the user does, on its tool-strip item.</summary>
        public static void Click(UICommand command)
        {
            Get<List<ToolStripItem>>(command, "items")[0].PerformClick();
            Application.DoEvents();
        }

        /// <summary>Runs the action, closes the message box it shows and returns the box's text.</summary>
        public static string MessageOf(Action action)
        {
            string text = null;
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                {
                    text = Get<string>(f, "msgbox_text");
                    f.Close();
                }
            };
            timer.Start();
            try { action(); }
            finally { timer.Dispose(); }
            return text;
        }

        /// <summary>The texts each shown grid row holds, cells joined by '|' (images left out).</summary>
        public static List<string> Rows(GridEX grid)
        {
            grid.Refresh();
            return grid.Rows.Cast<DataGridViewRow>()
                .Select(r => string.Join("|", r.Cells.Cast<DataGridViewCell>().Select(c => c.Value is Image ? "" : Convert.ToString(c.Value))))
                .ToList();
        }

        /// <summary>
        /// Starts a drag with the action, reads the file it writes into the folder, then ends the
        /// drag with a click over the window where nobody takes it; returns the file's path and content.
        /// </summary>
        public static string[] Drag(Form form, string folder, Action startDrag)
        {
            Point p = form.PointToScreen(new Point(form.ClientSize.Width / 2, form.ClientSize.Height / 2));
            string[] dragged = new string[2];
            Thread watcher = new Thread(delegate()
            {
                for (int i = 0; i < 100 && dragged[0] == null; i++)
                {
                    Thread.Sleep(100);
                    dragged[0] = Directory.GetFiles(folder).FirstOrDefault();
                }
                Thread.Sleep(500);
                if (dragged[0] != null)
                    dragged[1] = File.ReadAllText(dragged[0]);
                Process.Start("xdotool", string.Format("mousemove {0} {1} click 1", p.X, p.Y)).WaitForExit();
            });
            watcher.Start();
            startDrag();
            watcher.Join();
            return dragged;
        }
    }
}
