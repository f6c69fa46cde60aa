using System;
using System.Drawing;
using System.Windows.Forms;

namespace VMProgressBar
{
    /// <summary>
    /// A usage bar: Value is a percentage, drawn green, or orange from the Warning percentage on,
    /// or red from the Critical percentage on.
    /// </summary>
    public class UsageBar : Control
    {
        public static readonly Color NormalColor = Color.FromArgb(92, 184, 92);
        public static readonly Color WarningColor = Color.FromArgb(240, 173, 78);
        public static readonly Color CriticalColor = Color.FromArgb(217, 83, 79);

        public int Warning = 70;
        public int Critical = 90;
        private int barValue;

        public UsageBar()
        {
            DoubleBuffered = true;
            BackColor = Color.FromArgb(45, 50, 60);
            Size = new Size(150, 12);
        }

        public int Value
        {
            get { return barValue; }
            set
            {
                barValue = Math.Max(0, Math.Min(100, value));
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Color color = NormalColor;
            if (barValue >= Critical)
            {
                color = CriticalColor;
            }
            else if (barValue >= Warning)
            {
                color = WarningColor;
            }
            using (Brush brush = new SolidBrush(color))
            {
                e.Graphics.FillRectangle(brush, 0, 0, Width * barValue / 100, Height);
            }
        }
    }
}
