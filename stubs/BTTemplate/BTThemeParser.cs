/*
 * A small stand-in for the maker's theme library (BTTemplate), written from the calls the reader
 * GUI makes: it reads theme.xml from a theme zip and gives each control whose Tag names an element
 * of it (e.g. "standardForm/buttons") that element's colours and font. Right to left: Mono does not
 * mirror a form's layout (RightToLeftLayout), so there the form's Left- and Right-docked children
 * swap sides instead (the navigation panel then sits on the right, as on Windows).
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Windows.Forms;
using System.Xml;

namespace BTTemplate
{
    /// <summary>Applies the colours and fonts of a theme to a control tree.</summary>
    public class BTThemeParser : IDisposable
    {
        private XmlDocument _theme;

        private BTThemeParser(XmlDocument theme)
        {
            _theme = theme;
        }

        /// <summary>When true, ApplyTheme lays the root control out right to left.</summary>
        public bool RightToLeft { get; set; }

        /// <summary>
        /// Unzips folder/zipName into tempFolder and reads its theme.xml (throws when missing).
        /// appId names the calling instance; the stand-in does not need it.
        /// </summary>
        public static BTThemeParser CreateInstance(string appId, string tempFolder, string zipName, string folder)
        {
            ZipFile.ExtractToDirectory(Path.Combine(folder, zipName), tempFolder);
            string file = Path.Combine(tempFolder, "theme.xml");
            if (!File.Exists(file))
                throw new FileNotFoundException("The theme archive " + zipName + " has no theme.xml", file);

            XmlDocument theme = new XmlDocument();
            theme.XmlResolver = null;
            theme.Load(file);
            return new BTThemeParser(theme);
        }

        /// <summary>Themes the control and all its children; sets right-to-left layout when asked.</summary>
        public void ApplyTheme(Control control)
        {
            Apply(control);
            if (RightToLeft)
            {
                control.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
                Form form = control as Form;
                if (form != null)
                {
                    form.RightToLeftLayout = true;
                    if (Type.GetType("Mono.Runtime") != null)
                    {
                        foreach (Control child in form.Controls)
                        {
                            if (child.Dock == DockStyle.Left || child.Dock == DockStyle.Right)
                                child.Dock = child.Dock == DockStyle.Left ? DockStyle.Right : DockStyle.Left;
                        }
                        // Mono does not lay out an AutoSize form whose size stays the same: do it here.
                        form.LayoutEngine.Layout(form, new LayoutEventArgs(form, "Dock"));
                    }
                }
            }
        }

        /// <summary>Drops the loaded theme.</summary>
        public void Dispose()
        {
            _theme = null;
        }

        private void Apply(Control control)
        {
            string path = control.Tag as string;
            XmlElement e = string.IsNullOrEmpty(path) ? null : _theme.DocumentElement.SelectSingleNode(path) as XmlElement;
            if (e != null)
            {
                if (e.HasAttribute("backColor"))
                    control.BackColor = ColorTranslator.FromHtml(e.GetAttribute("backColor"));
                if (e.HasAttribute("foreColor"))
                    control.ForeColor = ColorTranslator.FromHtml(e.GetAttribute("foreColor"));
                if (e.HasAttribute("fontName") || e.HasAttribute("fontSize") || e.HasAttribute("fontStyle"))
                {
                    Font font = control.Font;
                    control.Font = new Font(
                        e.HasAttribute("fontName") ? e.GetAttribute("fontName") : font.FontFamily.Name,
                        e.HasAttribute("fontSize") ? float.Parse(e.GetAttribute("fontSize"), CultureInfo.InvariantCulture) : font.Size,
                        e.HasAttribute("fontStyle") ? (FontStyle)Enum.Parse(typeof(FontStyle), e.GetAttribute("fontStyle"), true) : font.Style);
                }
            }
            foreach (Control child in control.Controls)
                Apply(child);
        }
    }
}
