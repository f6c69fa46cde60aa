using System;
using System.Drawing;
using System.Windows.Forms;

namespace VMProgressBar
{
    /// <summary>
    /// What ServerDetails and VMDetails share: a header with a collapse button and a name, lines
    /// of figures, and usage bars with their percentage.
    /// </summary>
    public abstract class DetailsPanel : UserControl
    {
        protected Label nameLabel;
        private Button collapseButton;
        private int expandedHeight;

        protected DetailsPanel(int height)
        {
            expandedHeight = height;
            Size = new Size(300, height);
            Margin = new Padding(0);
            BackColor = Color.FromArgb(65, 71, 85);
            ForeColor = Color.FromArgb(198, 195, 198);
            collapseButton = addButton("-", 2, 22);
            collapseButton.Click += new EventHandler(collapseClicked);
            nameLabel = addLabel(28, 4, 150);
            nameLabel.Font = new Font(Font, FontStyle.Bold);
        }

        /// <summary>
        /// Raises the control's own collapsed or expanded event.
        /// </summary>
        protected abstract void collapseChanged(bool collapsed);

        protected Label addLabel(int x, int y, int width)
        {
            Label label = new Label();
            label.Location = new Point(x, y);
            label.Size = new Size(width, 18);
            Controls.Add(label);
            return label;
        }

        protected Button addButton(String text, int x, int width)
        {
            Button button = new Button();
            button.Text = text;
            button.FlatStyle = FlatStyle.Flat;
            button.Location = new Point(x, 1);
            button.Size = new Size(width, 22);
            Controls.Add(button);
            return button;
        }

        protected UsageBar addBar(String caption, int y, out Label percentLabel)
        {
            addLabel(8, y, 60).Text = caption;
            UsageBar bar = new UsageBar();
            bar.Location = new Point(70, y + 2);
            Controls.Add(bar);
            percentLabel = addLabel(225, y, 70);
            return bar;
        }

        /// <summary>
        /// Shows a usage that the host reports in hundredths of a percent.
        /// </summary>
        protected static void showUsage(UsageBar bar, Label percentLabel, long hundredths)
        {
            bar.Value = (int)(hundredths / 100);
            percentLabel.Text = String.Format("{0:0.00} %", hundredths / 100.0);
        }

        protected static String networkText(VMData data)
        {
            return String.Format("Network  Rx: {0} KBps  Tx: {1} KBps", data.NetRx, data.NetTx);
        }

        private void collapseClicked(object sender, EventArgs e)
        {
            bool collapsed = Height == expandedHeight;
            Height = collapsed ? 25 : expandedHeight;
            collapseButton.Text = collapsed ? "+" : "-";
            collapseChanged(collapsed);
        }
    }
}
