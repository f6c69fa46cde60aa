using System;
using System.Windows.Forms;

namespace VMProgressBar
{
    /// <summary>
    /// A VM's panel: its name, guest OS, power state, CPU and memory bars and network figures,
    /// and a button to collapse it.
    /// </summary>
    public class VMDetails : DetailsPanel
    {
        public delegate void ControlExpanded(UserControl uc);
        public delegate void ControlShrinked(UserControl uc);
        public event ControlExpanded ctrlExp;
        public event ControlShrinked ctrlShrk;

        public UsageBar cpuGraph;
        public UsageBar memGraph;
        public String ParentHostName;
        private Label guestLabel;
        private Label powerLabel;
        private Label cpuLabel;
        private Label memLabel;
        private Label netLabel;
        private VMData data;

        public VMDetails() : base(140)
        {
            guestLabel = addLabel(8, 28, 284);
            powerLabel = addLabel(8, 48, 284);
            cpuGraph = addBar("CPU", 70, out cpuLabel);
            memGraph = addBar("Memory", 92, out memLabel);
            netLabel = addLabel(8, 116, 284);
        }

        public VMData vmData
        {
            get { return data; }
            set
            {
                data = value;
                nameLabel.Text = value.name;
                guestLabel.Text = value.GuestOSName;
                powerLabel.Text = value.PowerOn ? "Powered on" : "Powered off";
                showUsage(cpuGraph, cpuLabel, value.CPU);
                showUsage(memGraph, memLabel, value.MEM);
                netLabel.Text = networkText(value);
            }
        }

        protected override void collapseChanged(bool collapsed)
        {
            if (collapsed)
                ctrlShrk(this);
            else
                ctrlExp(this);
        }
    }
}
