using System;
using System.Windows.Forms;

namespace VMProgressBar
{
    /// <summary>
    /// A host's panel: its name, product and version, its VMs in all and up, CPU and memory bars,
    /// disk and network figures, and buttons to collapse it, refresh it and open the settings.
    /// </summary>
    public class ServerDetails : DetailsPanel
    {
        public delegate void ControlExpanded(UserControl uc);
        public delegate void ControlShrinked(UserControl uc);
        public delegate void RefreshClicked(UserControl uc);
        public delegate void SettingsClicked(UserControl uc);
        public event ControlExpanded ctrlExp;
        public event ControlShrinked ctrlShrk;
        public event RefreshClicked refreshClicked;
        public event SettingsClicked settingsClicked;

        public UsageBar graph_CPU;
        public UsageBar graph_Mem;
        private Label productLabel;
        private Label vmCountLabel;
        private Label cpuLabel;
        private Label memLabel;
        private Label diskLabel;
        private Label netLabel;
        private VMData serverData;
        private int totalVM;
        private int vmUpCount;

        public ServerDetails() : base(200)
        {
            addButton("Refresh", 180, 56).Click += delegate { refreshClicked(this); };
            addButton("Settings", 238, 58).Click += delegate { settingsClicked(this); };
            productLabel = addLabel(8, 30, 284);
            vmCountLabel = addLabel(8, 50, 284);
            graph_CPU = addBar("CPU", 75, out cpuLabel);
            graph_Mem = addBar("Memory", 100, out memLabel);
            diskLabel = addLabel(8, 125, 284);
            netLabel = addLabel(8, 150, 284);
        }

        public VMData ServerData
        {
            get { return serverData; }
            set
            {
                serverData = value;
                nameLabel.Text = value.name;
                showUsage(graph_CPU, cpuLabel, value.CPU);
                showUsage(graph_Mem, memLabel, value.MEM);
                diskLabel.Text = String.Format("Disk  Read: {0} KBps  Write: {1} KBps", value.DiskRead, value.DiskWrite);
                netLabel.Text = networkText(value);
            }
        }

        public void setHostNameVersion(String name, String version)
        {
            productLabel.Text = name + " " + version;
        }

        public int TotalVM
        {
            get { return totalVM; }
            set
            {
                totalVM = value;
                showVMCount();
            }
        }

        public int VmUpCount
        {
            get { return vmUpCount; }
            set
            {
                vmUpCount = value;
                showVMCount();
            }
        }

        private void showVMCount()
        {
            vmCountLabel.Text = String.Format("VMs: {0}   Up: {1}", totalVM, vmUpCount);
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
