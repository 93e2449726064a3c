using System.Windows.Forms;

namespace EfdReader
{
    /// <summary>
    /// The program's main window, as LicenseHelper.CheckKey receives it; this library builds no
    /// window of its own.
    /// </summary>
    public class MainForm : Form
    {
    }
}
