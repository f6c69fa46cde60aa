using System;
using System.Drawing;
using System.Windows.Forms;

namespace VMMonitor
{
    /// <summary>
    /// A small window beside the main window with a tip on using the program.
    /// </summary>
    public class TipForm : Form
    {
        private Label tipLabel;

        public TipForm()
        {
            Text = "Tip of the day";
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ShowInTaskbar = false;
            ClientSize = new Size(240, 130);
            BackColor = Color.FromArgb(65, 71, 85);
            ForeColor = Color.FromArgb(198, 195, 198);

            tipLabel = new Label();
            tipLabel.Location = new Point(10, 10);
            tipLabel.Size = new Size(220, 80);
            Button closeButton = new Button();
            closeButton.Text = "Close";
            closeButton.FlatStyle = FlatStyle.Flat;
            closeButton.Location = new Point(155, 98);
            closeButton.Click += delegate { Close(); };
            Controls.Add(tipLabel);
            Controls.Add(closeButton);
        }

        public void loadTip(String tip)
        {
            tipLabel.Text = tip;
        }
    }
}
