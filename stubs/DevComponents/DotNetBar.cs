// DevComponents.DotNetBar: a small stand-in for the DevComponents DotNetBar controls (a commercial
// third-party Windows Forms library), written from the calls the reader GUI makes, on plain Windows Forms.
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    /// <summary>
    /// The Office 2007 styled form: a plain Form here.
    /// </summary>
    public class Office2007Form : Form
    {
    }
}

namespace DevComponents.DotNetBar.Controls
{
    /// <summary>
    /// The extended list view: a plain ListView here.
    /// </summary>
    public class ListViewEx : ListView
    {
    }
}
