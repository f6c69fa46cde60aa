using System.Windows.Forms;

namespace VMMonitor
{
    /// <summary>
    /// The table of one host's panels in the main window, double-buffered so that a refresh
    /// does not flicker.
    /// </summary>
    public class MyTableLayoutPanel : TableLayoutPanel
    {
        public MyTableLayoutPanel()
        {
            DoubleBuffered = true;
        }
    }
}
