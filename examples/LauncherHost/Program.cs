/*
 * The calling program's part for the reader window, and no more: it creates the COM-visible
 * BabelFishGUILauncher, opens the window with the ShowDialog form that its command-line values
 * fit, runs the message loop, and takes one command a line on standard input, each calling one
 * launcher member: show, hide, activate, topLevel true|false, filter <file>, core, gui, close,
 * quit. It prints what each returns and a line when BFGUIFormHasClosed is raised. Like the calling
 * program, it also shows a small drop window that takes the dragged objects and prints the dropped
 * text and the dragged file's content.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using calravia.BabelFishReaderGUI;

namespace LauncherHost
{
    static class Program
    {
        private static BabelFishGUILauncher _launcher = new BabelFishGUILauncher();

        [STAThread]
        static void Main(string[] args)
        {
            Form dropWindow = new Form();
            dropWindow.Text = "Drop objects here";
            dropWindow.AllowDrop = true;
            dropWindow.DragEnter += new DragEventHandler(DropWindow_DragEnter);
            dropWindow.DragDrop += new DragEventHandler(DropWindow_DragDrop);
            dropWindow.StartPosition = FormStartPosition.Manual;
            dropWindow.SetDesktopLocation(Screen.PrimaryScreen.WorkingArea.Right - dropWindow.Width, 0);
            dropWindow.Show();

            _launcher.BFGUIFormHasClosed += new BabelfishFormClosedEventHandler(Launcher_Closed);
            Console.WriteLine("ShowDialog: " + ShowDialog(args));

            Thread input = new Thread(delegate()
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    string command = line.Trim();
                    dropWindow.Invoke(new MethodInvoker(delegate() { Run(command); }));
                }
            });
            input.IsBackground = true;
            input.Start();

            Application.Run(dropWindow);
        }

        /// <summary>
        /// Calls the ShowDialog form that the values fit: by their count, then by where the
        /// bool and the log level stand. An empty value stands for a value not given.
        /// </summary>
        private static object ShowDialog(string[] a)
        {
            bool b;
            int n;
            switch (a.Length)
            {
                case 3:
                    return _launcher.ShowDialog(a[0], a[1], bool.Parse(a[2]));
                case 4:
                    return _launcher.ShowDialog(a[0], a[1], a[2], bool.Parse(a[3]));
                case 5:
                    return _launcher.ShowDialog(a[0], a[1], a[2], a[3], bool.Parse(a[4]));
                case 6:
                    return _launcher.ShowDialog(a[0], a[1], a[2], a[3], a[4], bool.Parse(a[5]));
                case 7:
                    if (bool.TryParse(a[6], out b))
                        return _launcher.ShowDialog(a[0], a[1], a[2], a[3], a[4], a[5], b);
                    _launcher.ShowDialog(a[0], a[1], a[2], a[3], a[4], bool.Parse(a[5]), a[6]);
                    return "done";
                case 10:
                    if (int.TryParse(a[3], out n))
                        return _launcher.ShowDialog(a[0], a[1], a[2], n, a[4], a[5], a[6], a[7], bool.Parse(a[8]), a[9]);
                    return _launcher.ShowDialog(a[0], a[1], a[2], a[3], int.Parse(a[4]), a[5], a[6], a[7], bool.Parse(a[8]), a[9]);
                case 11:
                    return _launcher.ShowDialog(a[0], a[1], a[2], a[3], int.Parse(a[4]), a[5], a[6], a[7], a[8], bool.Parse(a[9]), a[10]);
                default:
                    return "no ShowDialog form takes " + a.Length + " values";
            }
        }

        /// <summary>
        /// Runs one command line on the launcher and prints what it returns.
        /// </summary>
        private static void Run(string command)
        {
            string[] words = command.Split(new char[] { ' ' }, 2);
            try
            {
                switch (words[0])
                {
                    case "show": _launcher.show(); break;
                    case "hide": _launcher.hide(); break;
                    case "activate": _launcher.Activate(); break;
                    case "topLevel": _launcher.topLevel(bool.Parse(words[1])); break;
                    case "filter": _launcher.SetFilter(words[1]); break;
                    case "core": Console.WriteLine("core: " + _launcher.getCoreVersion()); return;
                    case "gui": Console.WriteLine("gui: " + _launcher.getGUIVersion()); return;
                    case "close": _launcher.close(); break;
                    case "quit": _launcher.close(); Application.Exit(); return;
                    default: Console.WriteLine("unknown command: " + command); return;
                }
                Console.WriteLine(words[0] + ": done");
            }
            catch (Exception ex)
            {
                Console.WriteLine(words[0] + ": " + ex.Message);
            }
        }

        private static void Launcher_Closed()
        {
            Console.WriteLine("BFGUIFormHasClosed");
        }

        private static void DropWindow_DragEnter(object sender, DragEventArgs e)
        {
            e.Effect = e.Data.GetDataPresent(DataFormats.Text) ? DragDropEffects.Copy : DragDropEffects.None;
        }

        /// <summary>
        /// The dragged text is "1,&lt;file&gt;": prints it and the file it names.
        /// </summary>
        private static void DropWindow_DragDrop(object sender, DragEventArgs e)
        {
            string text = (string)e.Data.GetData(DataFormats.Text);
            Console.WriteLine("dropped: " + text);
            Console.WriteLine(File.ReadAllText(text.Substring(text.IndexOf(',') + 1)));
        }
    }
}
