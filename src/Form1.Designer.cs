using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Collections;
using VMMonitor.Properties;
using System.ComponentModel;
using System.Threading;
using System.Data;
using System.Drawing;
using VMProgressBar;

namespace VMMonitor
{   
  /// <summary>
  /// This is the main class
  /// </summary>
  public class Form1 : Form
  {
    private Hashtable threadHash = new Hashtable();
    private Hashtable workerHash = new Hashtable();
    private Hashtable tableHash = new Hashtable();
    private TabControl tc;
    private bool isMouseDown;
    private Point curPos;
    private ArrayList vmDetailsList;   
    private ImageList imgList;
    private bool populateGUIBusy;
    private System.Threading.Timer statusChanageTimer;
	  private System.ComponentModel.IContainer components;
	  private MyTableLayoutPanel tableLayoutPanel1;
	  private ToolTip toolTip1;
    private TableLayoutPanel tableLayoutPanel2;
    private Panel panel2;
    private Label statusLabel;
    private ProgressBar progressBar;
    private Panel topPanel;
    private Label titleLabel;
    private Panel centerPanel;
    private PictureBox centerPicBox;
    private Label hostLabel1;
    private Label hostLabel2;
    private PictureBox closeBox;
    private PictureBox melogoPicBox;
    private Panel statusPanel;
    private Panel linkLabelPanel;
    private LinkLabel linkLabel;
    private PictureBox refreshBox;
    private PictureBox settingsBox;
    private PictureBox helpBox;

    [System.Runtime.InteropServices.DllImport("User32.DLL", EntryPoint = "GetSystemMenu")]
    private static extern IntPtr GetSystemMenu(IntPtr hWnd, Boolean bRevert);

    [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "DrawMenuBar")]
    static extern bool DrawMenuBar(IntPtr hWnd);    

    [System.Runtime.InteropServices.DllImport("User32.DLL", EntryPoint = "TrackPopupMenu")]
    public static extern Int32 TrackPopupMenu(System.IntPtr hMenu, UInt32 uFlags, Int32 x, Int32 y, Int32 nReserved, System.IntPtr hWnd, System.IntPtr prcRect);

    [System.Runtime.InteropServices.DllImport("User32.DLL", EntryPoint = "EnableMenuItem")]
    private static extern UInt32 EnableMenuItem(IntPtr hMenu, UInt32 itemId, UInt32 uEnable);

    [System.Runtime.InteropServices.DllImport("user32.dll")]
    static extern IntPtr GetSubMenu(IntPtr hMenu, int nPos);

    [System.Runtime.InteropServices.DllImport("User32.DLL", EntryPoint = "GetMenuItemID")]
    private static extern UInt32 GetMenuItemID(IntPtr hMenu, Int32 pos);    

    [System.Runtime.InteropServices.DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
    static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

    [System.Runtime.InteropServices.DllImport("user32.dll", SetLastError = true)]
    static extern int PostMessage(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam);

    protected override void OnResize(EventArgs e)
    {
      base.OnResize(e);      
    }
    protected override CreateParams CreateParams
    {
      get
      {
        CreateParams cp = base.CreateParams;
        cp.Style |= 0x80000; // WS_SYSMENU
        return cp;
      }
    }

    protected override void WndProc(ref Message m)
    {
      const int WM_SYSCOMMAND = 0x112;
      const int SC_MAXIMIZE = 0xF030;
      if (m.Msg == WM_SYSCOMMAND && (int)m.WParam == SC_MAXIMIZE)
      {
        this.WindowState = FormWindowState.Normal;
        return;
      }
      base.WndProc(ref m);
    }
    
    protected override void OnPaint(PaintEventArgs e)
    {
      base.OnPaint(e);
      // The outline never changes, so the region is set once; setting it repaints the form.
      if (this.Region != null)
        return;
      Graphics gfx = e.Graphics;
      Pen p = new Pen(Color.Black);

      int height = 508;
      int width = 325;
      
      GraphicsPath path = new GraphicsPath();
      path.AddArc(new Rectangle(0, 0, 30, 30), -90, -90);
      path.AddLine(new Point(0, 30), new Point(0, height - 30));
      path.AddArc(new Rectangle(0, height - 30, 30, 30), 180, -90);
      path.AddLine(new Point(30, height), new Point(width - 30, height));
      path.AddArc(new Rectangle(width - 30, height - 30, 30, 30), -270, -90);
      path.AddLine(new Point(width, height - 30), new Point(width, 30));
      path.AddArc(width - 30, 0, 30, 30, 0, -90);
      path.AddLine(new Point(30, 0), new Point(width - 30, 0));
      path.CloseFigure();
      this.Region = new Region(path);
      path.Dispose();
      p.Dispose();
    }

    /// <summary>
    /// This is the constructor for the class Form1
    /// </summary>
    public Form1()
    {
      CheckForIllegalCrossThreadCalls = false;      
      InitializeComponent();
      this.Width = 300;
      progressBar.Maximum = 100;
      progressBar.Minimum = 1;
      progressBar.Value = 1;
      progressBar.Style = ProgressBarStyle.Marquee;
      progressBar.MarqueeAnimationSpeed = 500;
      vmDetailsList = new ArrayList();
      FormBorderStyle = FormBorderStyle.None;
      MaximizeBox = false;      
      // The workers that buildUI starts post their results to this window, so its handle must
      // exist before they start.
      CreateHandle();
      buildUI();
      this.DoubleBuffered = true;
    }

    public void getTipsoftheday()
    {
      TipForm tip = new TipForm();
      tip.StartPosition = FormStartPosition.Manual;
      tip.DesktopLocation = new Point(this.DesktopLocation.X + this.Width + 6, this.DesktopLocation.Y);
      tip.Owner = this;
      tip.loadTip(GeneralUtil.gettip());
      tip.Show();
    }

    /// <summary>
    /// This method in turn calls the other methods of the class for
    /// creating a UI for the application on fresh start
    /// </summary>
    public void buildUI()
    {
      setFormLookAndFeel();      
      populateTree();
      this.ResumeLayout();
    }

    public void connectionDetailsNeeded()
    {
    }

    public void populateGUI(object o, EventArgs e)
    {
      this.Enabled = false;
      populateGUIBusy = true; 
      try
      {
        this.tableLayoutPanel1.Controls.Remove(closeBox);
        this.SuspendLayout();
        if (o is VMHostDetails)
        {
          VMHostDetails details = o as VMHostDetails;
          
          TableLayoutPanel table = (TableLayoutPanel)tableHash[details.ServerData.name];
          table.AutoScroll = true;
          table.Size = new Size(300, 350);
          int vmCount = details.vmList.Count;
          int total = vmCount + 1;
          table.ColumnCount = 1;
          ServerDetails serverDetails = new ServerDetails();
          serverDetails.ctrlExp += new ServerDetails.ControlExpanded(ControlExpanded);
          serverDetails.ctrlShrk += new ServerDetails.ControlShrinked(ControlShrinked);
          serverDetails.refreshClicked += new ServerDetails.RefreshClicked(RefreshClickedInvokeThread);
          serverDetails.settingsClicked += new ServerDetails.SettingsClicked(SettingsClicked);
          serverDetails.graph_CPU.Warning = GeneralUtil.getCpuWarning();
          serverDetails.graph_CPU.Critical = GeneralUtil.getCpuCritical();
          serverDetails.graph_Mem.Warning = GeneralUtil.getMemWarning();
          serverDetails.graph_Mem.Critical = GeneralUtil.getMemCritical();
          serverDetails.ServerData = details.ServerData;
          serverDetails.Margin = new Padding(0, 0, 0, 0);
          serverDetails.Padding = new Padding(0, 0, 0, 0);
          serverDetails.setHostNameVersion(details.VMServerName, details.VMServerVersion);
          string name = serverDetails.ServerData.name;
          this.Width = 324;
          //Adding server controls
          table.Controls.Add(serverDetails, 0, 0);
          serverDetails.TotalVM = total - 1;
          int vmPowerOnCount = 0;
          for (int i = 0; i < total - 1; i++)
          {
            VMDetails vmDetails = new VMDetails();
            vmDetails.cpuGraph.Warning = GeneralUtil.getCpuWarning();
            vmDetails.cpuGraph.Critical = GeneralUtil.getCpuCritical();

            vmDetails.memGraph.Warning = GeneralUtil.getMemWarning();
            vmDetails.memGraph.Critical = GeneralUtil.getMemCritical();
            vmDetails.Top = serverDetails.Top + 200 + (i * 140);
            vmDetails.vmData = (VMData)details.vmList[i];
            vmDetails.ParentHostName = serverDetails.ServerData.name;
            table.Controls.Add(vmDetails, 0, i + 1);
            vmDetails.Margin = new Padding(0, 0, 0, 0);
            vmDetails.ctrlExp += new VMDetails.ControlExpanded(ControlExpanded);
            vmDetails.ctrlShrk += new VMDetails.ControlShrinked(ControlShrinked);
            if(vmDetails.vmData.PowerOn)
              vmPowerOnCount++;
          }
          serverDetails.VmUpCount = vmPowerOnCount;
          //Adds size to all rows
          for (int i = 0; i < total; i++)
          {
            if (i == 0)
            {
              table.RowStyles.Add(new RowStyle(SizeType.Absolute, 200f));
            }
            else
            {
              table.RowStyles.Add(new RowStyle(SizeType.Absolute, 140f));
            }
          }          
          table.RowCount = total;
          table.ResumeLayout();

          if (centerPanel.Controls.Count == 1)
          {
            Control ctrl = centerPanel.Controls[0];
            if (ctrl is PictureBox)
            {
              centerPanel.Controls.RemoveAt(0);
            }
          }

          if (centerPanel.Controls.Count == 0)
          {
            table.Location = new System.Drawing.Point(0, 0);
            table.Margin = new Padding(0, 0, 0, 0);
            table.Padding = new Padding(0, 0, 0, 0);
            centerPanel.Controls.Add(table);
            ServerDetails sd0 = (ServerDetails)table.Controls[0];
            hostLabel1.Text = sd0.ServerData.name;
            hostLabel1.BackColor = System.Drawing.Color.FromArgb(184, 188, 189);
            hostLabel1.Image = Resources.correct;
            progressBar.ForeColor = progressBar.BackColor;           
          }
          else if (centerPanel.Controls.Count == 1)
          {
            table.Margin = new Padding(0, 0, 0, 0);
            table.Padding = new Padding(0, 0, 0, 0);
            centerPanel.Controls.Add(table);
            ServerDetails sd1 = (ServerDetails)table.Controls[0];
            // The host takes the label that a removed host left empty.
            Label hostLabel = hostLabel2.Text.Length == 0 ? hostLabel2 : hostLabel1;
            hostLabel.Text = details.ServerData.name;
            hostLabel.Image = Resources.correct;
            hostLabel.BackColor = System.Drawing.Color.FromArgb(145, 150, 156);            
            progressBar.Value = 1;
            progressBar.ForeColor = progressBar.BackColor;
          }

          this.Invalidate();
          progressBar.MarqueeAnimationSpeed = 0;
          progressBar.Value = progressBar.Minimum;
          this.updateStatusText("Retrieval successful :" + serverDetails.ServerData.name);
          progressBar.Visible = false;
        }
      }
      catch (Exception ex)
      {
        this.updateStatusText("Retrieval failed :: " + ex.Message);
      }
      finally
      {
        this.ResumeLayout();
        this.Enabled = true;
        this.populateGUIBusy = false;
      }
    }

    public void updateThresholdValues()
    {
      ICollection k = tableHash.Keys;
      foreach (string s in k)
      {
        TableLayoutPanel table = (TableLayoutPanel)tableHash[s];
        if (table.Controls.Count != 0)
        {
          ServerDetails serverDetails = (ServerDetails)table.Controls[0];
          serverDetails.graph_CPU.Warning = GeneralUtil.getCpuWarning();
          serverDetails.graph_CPU.Critical = GeneralUtil.getCpuCritical();
          serverDetails.graph_Mem.Warning = GeneralUtil.getMemWarning();
          serverDetails.graph_Mem.Critical = GeneralUtil.getMemCritical();
          serverDetails.Invalidate();

          for (int i = 1; i < table.Controls.Count; i++)
          {
            VMDetails vmDetails = (VMDetails)table.Controls[i];
            vmDetails.cpuGraph.Warning = GeneralUtil.getCpuWarning();
            vmDetails.cpuGraph.Critical = GeneralUtil.getCpuCritical();
            vmDetails.memGraph.Warning = GeneralUtil.getMemWarning();
            vmDetails.memGraph.Critical = GeneralUtil.getMemCritical();
            vmDetails.Invalidate();
          }
          table.Invalidate(true);
        }
      }
    }

    public void TabLabelMouseClicked(object sender, MouseEventArgs me)
    {      
      Label label = (Label)sender;
      if (label.Text.Trim().Length == 0)
        return;
      if (label.Name.Equals("hostLabel1"))
      {
        hostLabel1.BackColor = System.Drawing.Color.FromArgb(184, 188, 189);
        hostLabel2.BackColor = System.Drawing.Color.FromArgb(145, 150, 156);
      }
      else
      {
        hostLabel2.BackColor = System.Drawing.Color.FromArgb(184, 188, 189);
        hostLabel1.BackColor = System.Drawing.Color.FromArgb(145, 150, 156);
      }
      if (this.tableHash.ContainsKey(label.Text))
      {
        TableLayoutPanel panel = (TableLayoutPanel)tableHash[label.Text];

        centerPanel.Controls.SetChildIndex(panel, 0);
      }      
    }

    public void SettingsClicked(UserControl uc)
    {
      ServerSettings serverSettings = ServerSettings.getInstance();
      serverSettings.renewCancel();
      serverSettings.populateDetails(GeneralUtil.getVMHostList());
      
      serverSettings.ShowDialog();
      if (serverSettings.isCancelled() == true)
      {
        serverSettings.populateDetails(GeneralUtil.getVMHostList());
        return;
      }
      GeneralUtil.setThresholds(serverSettings.getCpuCritical(), serverSettings.getCpuWarning(), serverSettings.getMemWarning(),
        serverSettings.getMemCritical(), serverSettings.getRefreshInterval());

      updateThresholdValues();

      Hashtable resultHash = identifyChanges(GeneralUtil.getVMHostList(),
                                            serverSettings.getVMHostList());

      Hashtable newhash = serverSettings.getVMHostList();
      
      updateStatusText("Updating new Host details  . . .");
      GeneralUtil.writeToFile(newhash);
      if(resultHash.ContainsKey("deleted"))
      {
        ArrayList deletedCollection = ((ArrayList)resultHash["deleted"]);
        foreach(string s in deletedCollection)
        {
          updateStatusText("Aborting Thread : " + s);
          Thread worker = (Thread)this.threadHash[s];
          if (worker != null)
            worker.Abort();

          updateStatusText("Removing Worker Thread : " + s);
          updateStatusText("Removing Host Details in GUI : " + s);

          if (hostLabel1.Text.Equals(s))
          {
            hostLabel1.Text = "";
            TableLayoutPanel panel = (TableLayoutPanel)tableHash[s];
            centerPanel.Controls.Remove(panel);
            hostLabel1.Image = null;
            hostLabel1.BackColor = System.Drawing.Color.FromArgb(65, 71, 85);
          }
          else if (hostLabel2.Text.Equals(s))
          {
            hostLabel2.Text = "";
            TableLayoutPanel panel = (TableLayoutPanel)tableHash[s];
            centerPanel.Controls.Remove(panel);
            hostLabel2.Image = null;
            hostLabel2.BackColor = System.Drawing.Color.FromArgb(65, 71, 85);
          }
          this.workerHash.Remove(s);
          this.tableHash.Remove(s);
          this.threadHash.Remove(s);
          GeneralUtil.vmHostList.Remove(s);
        }
      }
      if (resultHash.ContainsKey("changedHosts"))
      {
        ArrayList changedCollection = ((ArrayList)resultHash["changedHosts"]);
        foreach (string s in changedCollection)
        {
          updateStatusText("Aborting Thread : " + s);
          Thread worker = (Thread)this.threadHash[s];
          if (worker != null)
            worker.Abort();

          updateStatusText("Removing Worker Thread : " + s);
          updateStatusText("Removing Host Details in GUI : " + s);

          if (hostLabel1.Text.Equals(s))
          {
            hostLabel1.Text = "";
            TableLayoutPanel panel = (TableLayoutPanel)tableHash[s];
            centerPanel.Controls.Remove(panel);
            hostLabel1.Image = null;
            hostLabel1.BackColor = System.Drawing.Color.FromArgb(65, 71, 85);
          }
          else if (hostLabel2.Text.Equals(s))
          {
            hostLabel2.Text = "";
            TableLayoutPanel panel = (TableLayoutPanel)tableHash[s];
            centerPanel.Controls.Remove(panel);
            hostLabel2.Image = null;
            hostLabel2.BackColor = System.Drawing.Color.FromArgb(65, 71, 85);
          }
          this.workerHash.Remove(s);
          this.tableHash.Remove(s);
          this.threadHash.Remove(s);
          GeneralUtil.vmHostList.Remove(s);
        }
      }
      if (resultHash.ContainsKey("newHosts"))
      {
        ArrayList newHostCollection = ((ArrayList)resultHash["newHosts"]);
        foreach (string s in newHostCollection)
        {
          VMHostDetails d = (VMHostDetails)newhash[s];
          updateStatusText("Creating GUI for new Thread " + s);
          tableHash.Add(s, new MyTableLayoutPanel());
          WorkerThread w = new WorkerThread();
          Thread t = new Thread(new ThreadStart(w.loadData));
          updateStatusText("Initializing Thread " + s);
          t.Name = d.HostName;
          threadHash.Add(d.HostName, t);
          workerHash.Add(d.HostName, w);
          GeneralUtil.vmHostList.Add(s, d);
          w.setHostDetails(d.HostName, d.PortNumber, d.UserName, d.Password);
          w.dataRetrieved += new WorkerThread.DataRetrievalCompleted(this.dataRetrieved);
          w.dataRefreshed += new WorkerThread.DataRefreshed(this.dataRefreshed);
          w.showConGUI += new WorkerThread.ShowConnectingGUI(this.ShowConnectingGUI);
          w.updateStatus += new WorkerThread.UpdateStatus(updateStatusText);
          w.connectionFailed += new WorkerThread.ConnectionFailed(this.ConnectionFailed);
          w.connectionSuccess += new WorkerThread.ConnectionSuccess(this.ConnectionSuccess);
          t.Start();
        }
      }
      updateStatusText("");

      ArrayList deletedList = (ArrayList)resultHash["deleted"];
      ArrayList newHostList = null;
      if (resultHash.ContainsKey("deleted"))
      {
        newHostList = (ArrayList)resultHash["newHosts"];
      }
      if (deletedList != null && GeneralUtil.vmHostList.Count == 0)
      {
        if (newHostList == null || newHostList.Count == 0)
        {
          centerPanel.Controls.Add(centerPicBox);
          centerPanel.Controls.SetChildIndex(centerPicBox,0);
          panel2.Controls.SetChildIndex(statusPanel, 0);          
          statusLabel.Text = "Click on Settings icon to enter values ";
        }
      }
    }
    
    public Hashtable identifyChanges(Hashtable oldDetails,Hashtable newDetails)
    {
      ArrayList changedList = new ArrayList();
      ArrayList newHostList = new ArrayList();
      ArrayList deletedList = new ArrayList();

      Hashtable returnHash = new Hashtable();

      ICollection keyC = oldDetails.Keys;

      if (newDetails.Count == 0)
      {
        foreach (string host in keyC)
        {
          deletedList.Add(host);
        }
        returnHash.Add("deleted", deletedList);
        return returnHash;
      }
      ICollection ic = newDetails.Keys;
      foreach (string s in ic)
      {
        VMHostDetails newHostDetails = (VMHostDetails)newDetails[s];

        if (oldDetails.ContainsKey(s))
        {
          VMHostDetails hostDetails = (VMHostDetails)oldDetails[s];
          if (!(((hostDetails.UserName.Equals(newHostDetails.UserName))
             && hostDetails.Password.Equals(newHostDetails.Password))
             && (hostDetails.PortNumber == newHostDetails.PortNumber)))
          {
            changedList.Add(s); newHostList.Add(s);
          }
        }
        else
        {
          newHostList.Add(s);
        }
      }

      ICollection oldKeys = oldDetails.Keys;
      foreach (string s in oldKeys)
      {
        if (!newDetails.ContainsKey(s))
        {
          deletedList.Add(s);
        }
      }

      if (newHostList.Count > 0)
      {
        returnHash.Add("newHosts", newHostList);
      }
      if (changedList.Count > 0)
      {
        returnHash.Add("changedHosts", changedList);
      }
      if (deletedList.Count > 0)
      {
        returnHash.Add("deleted", deletedList);
      }      
      return returnHash;
    }
    public void SettingsButtonClicked(object sender, MouseEventArgs me)
    {
      this.SettingsClicked(null);
    }

    public void RefreshButtonClicked(object sender, MouseEventArgs me)
    {
      if (centerPanel.Controls.Count > 0 && centerPanel.Controls[0] is TableLayoutPanel)
      {
        TableLayoutPanel panel = (TableLayoutPanel)centerPanel.Controls[0];
        ServerDetails sd = (ServerDetails)panel.Controls[0];
        Thread t = (Thread)threadHash[sd.ServerData.name];
        t.Interrupt();
      }
    }
    public void RefreshClickedInvokeThread(UserControl uc)
    {
      if (uc is ServerDetails)
      {
        ServerDetails sd = (ServerDetails)uc;
        Thread t = (Thread)threadHash[sd.ServerData.name];
        t.Interrupt();

      }
    }

    private int getServerDetailsIndex(VMHostDetails vmhd)
    {      
      for (int i = 0; i < this.tableLayoutPanel1.Controls.Count; i++)
      {          
          if (this.tableLayoutPanel1.Controls[i] is ServerDetails)
          {
            ServerDetails sd = (ServerDetails)this.tableLayoutPanel1.Controls[i];
            if (sd.ServerData.name.Equals(vmhd.HostName))
            {
              return i;
            }
          }
      }
      return -1;
    }

    public void refreshGUI(object o, EventArgs e)
    {
      updateStatusText("Refreshing GUI ... ");
      VMHostDetails vmhd = (VMHostDetails)o;
      TableLayoutPanel table = (TableLayoutPanel)this.tableHash[vmhd.ServerData.name];
      ServerDetails sdui = (ServerDetails)table.Controls[0];
      sdui.ServerData = vmhd.ServerData;
      for (int n = 0; n < vmhd.vmList.Count; n++)
      {
        VMDetails ui = (VMDetails)table.Controls[n + 1];
        ui.vmData = (VMData)vmhd.vmList[n];
      }
      updateStatusText("Refresh successful . . .");
    }

    public void dataRefreshed(VMHostDetails vmhd)
    {
      if (this.InvokeRequired)
      {
        object[] objs = new object[2];
        objs[0] = vmhd;
        objs[1] = EventArgs.Empty;
        this.BeginInvoke(new EventHandler(refreshGUI), objs);
      }
    }

    public void ConnectionSuccessEventHandler(object sender, EventArgs e) { String s = (String)sender; }
    public void ConnectionFailedEventHandler(object sender, EventArgs e)
    {
      string host = (string)sender;
      if (this.tableHash.ContainsKey(host))
      {
        this.tableHash.Remove(host);
      }
      if (this.workerHash.ContainsKey(host))
      {
        this.workerHash.Remove(host);
      }
      if (this.threadHash.ContainsKey(host))
      {
        threadHash.Remove(host);
      }
    }
    public void ConnectionSuccess(String hostName) 
    {
      if (this.InvokeRequired)
      {
        object[] objs = new object[2];
        objs[0] = hostName;
        objs[1] = EventArgs.Empty;
        this.BeginInvoke(new EventHandler(ConnectionSuccessEventHandler), objs);
      }
    }
    public void ConnectionFailed(String hostName) 
    {
      if (this.InvokeRequired)
      {
        object[] objs = new object[2];
        objs[0] = hostName;
        objs[1] = EventArgs.Empty;
        this.BeginInvoke(new EventHandler(ConnectionFailedEventHandler), objs);
      }
    }
    public void dataRetrieved(VMHostDetails vmhd)
    {
      if (this.InvokeRequired)
      {
        object[] objs = new object[2];
        objs[0] = vmhd;
        objs[1] = EventArgs.Empty;
        this.BeginInvoke(new EventHandler(this.populateGUI), objs);
      }
    }

    #region EventHandlers

    public void ControlShrinked(UserControl uc)
    {
      if (uc is VMDetails)
      {
        VMDetails vmd = (VMDetails)uc;
        bool pullUp = false;
        TableLayoutPanel tab = (TableLayoutPanel)vmd.Parent;        

        for (int i = 1; i < tab.RowCount; i++)
        {
          UserControl c = (UserControl)tab.Controls[i];
          if (c is VMDetails)
          {
            VMDetails c1 = (VMDetails)c;
            if (vmd.vmData.name.Equals(c1.vmData.name))
            {
              pullUp = true;
              tab.RowStyles[i] = new RowStyle(SizeType.Absolute, 25f);
              continue;
            }
          }

          if (pullUp)
          {
            c.Location = new Point(c.Location.X, c.Location.Y - 115);
          }
        }
        this.OnResize(new EventArgs());
      }
      else if (uc is ServerDetails)
      {
        ServerDetails serverDetails = (ServerDetails)uc;
        bool pullUp = false;
        TableLayoutPanel tab = (TableLayoutPanel)serverDetails.Parent;

        for (int i = 1; i < tab.RowCount; i++)
        {
          UserControl c = (UserControl)tab.Controls[i];
          if (c is ServerDetails)
          {
            pullUp = true;
          }
          {
            c.Location = new Point(c.Location.X, c.Location.Y - 175);
          }
        }
        tab.RowStyles[0] = new RowStyle(SizeType.Absolute, 25f);
        this.OnResize(new EventArgs());
      }
    }
    #endregion

    public void ControlExpanded(UserControl uc)
    {
      if (uc is VMDetails)
      {
        VMDetails vmd = (VMDetails)uc;
        bool pullDown = false;
        TableLayoutPanel tab = (TableLayoutPanel)vmd.Parent;
        int rowNumber = -1;

        for (int i = 1; i < tab.RowCount; i++)
        {
          UserControl c = (UserControl)tab.Controls[i];
          if (c is VMDetails)
          {
            VMDetails c1 = (VMDetails)c;
            if (vmd.vmData.name.Equals(c1.vmData.name))
            {
              pullDown = true;
              rowNumber = i;
              tab.RowStyles[rowNumber] = new RowStyle(SizeType.Absolute, 140f);
              continue;
            }
          }

          if (pullDown)
          {
            c.Location = new Point(c.Location.X, c.Location.Y + 115);
          }
        }
        this.OnResize(new EventArgs());
      }
      else if (uc is ServerDetails)
      {
        ServerDetails serverDetails = (ServerDetails)uc;

        TableLayoutPanel tab = (TableLayoutPanel)serverDetails.Parent;

        for (int i = (tab.RowCount - 1); i >= 1; i--)
        {
          VMDetails c = (VMDetails)tab.Controls[i];
          {
            c.Location = new Point(c.Location.X, c.Location.Y + 175);
          }
        }
        tab.RowStyles[0] = new RowStyle(SizeType.Absolute, 200f);
        this.OnResize(new EventArgs());
      }
    }
    public void connectionSuccessful()
    {
      
    }

    /// <summary>
    /// This method sets the basic look and feel of the application. 
    /// </summary>
    private void setFormLookAndFeel()
    {
      this.Text = "WelreRel - VM Health Monitor";
      this.SuspendLayout();
    }
    public void closeApplication()
    {
      Environment.Exit(0);
    }
    public void ShowConnectingGUI(String host)
    {
    }

    public void changeToLinkLabel(object state)
    {
      panel2.Controls.SetChildIndex(linkLabelPanel, 0);
      statusChanageTimer.Change(Timeout.Infinite, Timeout.Infinite);
    }

    public void updateStatusText(string txt)
    {
      if (this.InvokeRequired)
      {
        this.BeginInvoke(new WorkerThread.UpdateStatus(updateStatusText), txt);
        return;
      }
      panel2.Controls.SetChildIndex(statusPanel, 0);
      if (statusChanageTimer == null)
      {
        statusChanageTimer = new System.Threading.Timer(this.changeToLinkLabel);
        statusChanageTimer.Change(30000, Timeout.Infinite);
      }
      else
      {
        statusChanageTimer.Change(30000, Timeout.Infinite);
      }
      statusLabel.Text = txt;
    }

    public void FormMouseDown(object sender, MouseEventArgs me)
    {
      if (me.Button == MouseButtons.Left)
      {
        this.curPos.X = me.X;
        this.curPos.Y = me.Y;
        this.isMouseDown = true;

      }
    }

    public void FormMouseMove(object sender, MouseEventArgs me)
    {
      if (this.isMouseDown)
      {
        if (me.X > this.curPos.X)
          this.Left = this.Left + (me.X - this.curPos.X);
        else
          this.Left = this.Left - (this.curPos.X - me.X);

        if (me.Y > this.curPos.Y)
          this.Top = this.Top + (me.Y - this.curPos.Y);
        else
          this.Top = this.Top - (this.curPos.Y - me.Y);
      }
    }

    public void FormMouseUp(object sender, MouseEventArgs me)
    {
      this.isMouseDown = false;
    }

    public void FormClicked(object sender, MouseEventArgs me)
    {
      if (me.Button == MouseButtons.Right)
      {
        IntPtr MainWindowMenu = GetSystemMenu(this.Handle, false);
        uint restore, move;

        uint menuID = GetMenuItemID(MainWindowMenu, 4);
        restore = GetMenuItemID(MainWindowMenu, 1);
        move = GetMenuItemID(MainWindowMenu, 3);

        EnableMenuItem(MainWindowMenu, restore, 0x00000001);
        EnableMenuItem(MainWindowMenu, move, 0x00000000);
        uint TPM_RETURNCMD = 0x0100;
        int result = TrackPopupMenu(MainWindowMenu, TPM_RETURNCMD, this.Left + me.X, this.Top + me.Y, 0, this.Handle, (IntPtr)0);
        result &= 0xFFFF;
        PostMessage(this.Handle, 0x0112, (IntPtr)result, (IntPtr)0);
        switch (result)
        {
          case 0xF060:
            this.Close();
            break;
          case 0xF030:
            this.WindowState = FormWindowState.Normal;
            break;
          case 0xF020:
            this.WindowState = FormWindowState.Minimized;
            break;
          case 0xF120:
            this.WindowState = FormWindowState.Normal;
            break;
          default:
            break;
        }
      }
    }

    #region GenericMethods

    private void populateTree()
    {

      Hashtable hash = GeneralUtil.getVMHostList();
      if (hash.Count == 0)
      {
        this.updateStatusText("Connect :: Host details are required . . ");
        return;
      }
      threadHash = new Hashtable();
      workerHash = new Hashtable();
      tableHash = new Hashtable();
      ICollection ic = hash.Keys;
      foreach (string s in ic)
      {
        VMHostDetails details = (VMHostDetails)hash[s];
        
        if (details != null)
        {
          tableHash.Add(s,new MyTableLayoutPanel());
          WorkerThread worker = new WorkerThread();
          Thread t = new Thread(new ThreadStart(worker.loadData));
          t.Name = details.HostName;
          threadHash.Add(details.HostName, t);
          workerHash.Add(details.HostName, worker);
          worker.setHostDetails(details.HostName, details.PortNumber, details.UserName, details.Password);
          worker.dataRetrieved += new WorkerThread.DataRetrievalCompleted(this.dataRetrieved);
          worker.dataRefreshed += new WorkerThread.DataRefreshed(this.dataRefreshed);
          worker.showConGUI += new WorkerThread.ShowConnectingGUI(this.ShowConnectingGUI);
          worker.updateStatus += new WorkerThread.UpdateStatus(updateStatusText);
          t.Start();
        }
      }
    }

    #endregion

    private void Form1_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
    {
      if (workerHash == null)
        return;
      ICollection ic = workerHash.Keys;
      foreach (string s in ic)
      {
        if (s.Trim().Length != 0)
        {
          WorkerThread wt = (WorkerThread)workerHash[s];
          wt.stopExecution();
        }
      }
      ic = threadHash.Keys;
      foreach (string s in ic)
      {
        if (s.Trim().Length != 0)
        {
          Thread t = (Thread)threadHash[s];
          t.Interrupt();
          t.Join();
        }
      }
      e.Cancel = false;
    }

    public void FormHelpButtonClicked(object sender, CancelEventArgs ce)
    {
      Help.ShowHelp(this, @"..\help\toolhelp.chm");
      ce.Cancel = true;
    }

    private void closeBox_MouseEnter(object sender, EventArgs e)
    {
      closeBox.Image = Resources.CloseHot;            
    }

    private void closeBox_MouseLeave(object sender, EventArgs e)
    {
      closeBox.Image = Resources.Close;            
    }

    private void closeBox_MouseDown(object sender, MouseEventArgs e)
    {      
      closeBox.Image = Resources.ClosePressed;
    }

    private void closeBox_Click(object sender, EventArgs e)
    {
      this.Close();
    }

    private void settingsBox_MouseEnter(object sender, EventArgs e)
    {
      settingsBox.Image = Resources.SettingsHot;
    }

    private void refreshBox_MouseEnter(object sender, EventArgs e)
    {
      refreshBox.Image = Resources.RefHot;
    }

    private void refreshBox_MouseLeave(object sender, EventArgs e)
    {
      refreshBox.Image = Resources.RefNormal;
    }

    private void refreshBox_MouseDown(object sender, MouseEventArgs e)
    {
      refreshBox.Image = Resources.RefPress;
    }

    private void refreshBox_MouseUp(object sender, MouseEventArgs e)
    {
      refreshBox.Image = Resources.RefNormal;
    }

    private void helpBox_MouseDown(object sender, MouseEventArgs e)
    {
      helpBox.Image = Resources.helpPressed;
    }

    private void helpBox_MouseEnter(object sender, EventArgs e)
    {
      helpBox.Image = Resources.helpHot;
    }

    private void helpBox_MouseLeave(object sender, EventArgs e)
    {
      helpBox.Image = Resources.help;
    }

    private void helpBox_MouseUp(object sender, MouseEventArgs e)
    {
      helpBox.Image = Resources.help;
    }

    private void helpBox_MouseClick(object sender, MouseEventArgs e)
    {
      Help.ShowHelp(this, @"..\help\toolhelp.chm");
    }

    private void pictureBoxDownload_MouseEnter(object sender, EventArgs e)
    {

    }

    private void pictureBoxDownload_MouseLeave(object sender, EventArgs e)
    {
      
    }

    private void pictureBoxDownload_MouseClick(object sender, MouseEventArgs e)
    {
      Help.ShowHelp(null, "http://www.vendor.example/network-monitoring/vmware-monitoring.html?plink=vm-mon");
    }

    private void melogoPicBox_MouseClick(object sender, MouseEventArgs e)
    {
      Help.ShowHelp(null, "http://www.vendor.example/products/opmanager?plink=vm-mon");
    }

    private void settingsBox_MouseLeave(object sender, EventArgs e)
    {
      settingsBox.Image = Resources.Settings;
    }

    private void settingsBox_MouseDown(object sender, MouseEventArgs e)
    {
      settingsBox.Image = Resources.SettingsPressed;
    }

    private void settingsBox_MouseUp(object sender, MouseEventArgs e)
    {
      settingsBox.Image = Resources.Settings;
    }

    private void linkLabel_MouseEnter(object sender, EventArgs e)
    {
      this.linkLabel.BackColor = Color.FromArgb(145, 150, 156);
      this.linkLabel.LinkColor = Color.Black;
    }

    private void linkLabel_MouseLeave(object sender, EventArgs e)
    {
      this.linkLabel.BackColor = Color.FromArgb(65, 71, 85);
      this.linkLabel.LinkColor = Color.FromArgb(184, 188, 189);
    }

    private void linkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      Help.ShowHelp(null, "http://www.vendor.example/network-monitoring/vmware-monitoring.html?plink=vm-mon");
    }

    private void Form1_Shown(object sender, EventArgs e)
    {
      getTipsoftheday();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
      this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
      this.helpBox = new System.Windows.Forms.PictureBox();
      this.refreshBox = new System.Windows.Forms.PictureBox();
      this.settingsBox = new System.Windows.Forms.PictureBox();
      this.closeBox = new System.Windows.Forms.PictureBox();
      this.melogoPicBox = new System.Windows.Forms.PictureBox();
      this.tableLayoutPanel1 = new MyTableLayoutPanel();
      this.topPanel = new System.Windows.Forms.Panel();
      this.titleLabel = new System.Windows.Forms.Label();
      this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
      this.hostLabel1 = new System.Windows.Forms.Label();
      this.hostLabel2 = new System.Windows.Forms.Label();
      this.panel2 = new System.Windows.Forms.Panel();
      this.statusPanel = new System.Windows.Forms.Panel();
      this.statusLabel = new System.Windows.Forms.Label();
      this.progressBar = new System.Windows.Forms.ProgressBar();
      this.linkLabelPanel = new System.Windows.Forms.Panel();
      this.linkLabel = new System.Windows.Forms.LinkLabel();
      this.centerPanel = new System.Windows.Forms.Panel();
      this.centerPicBox = new System.Windows.Forms.PictureBox();
      ((System.ComponentModel.ISupportInitialize)(this.helpBox)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.refreshBox)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.settingsBox)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.closeBox)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.melogoPicBox)).BeginInit();
      this.tableLayoutPanel1.SuspendLayout();
      this.topPanel.SuspendLayout();
      this.tableLayoutPanel2.SuspendLayout();
      this.panel2.SuspendLayout();
      this.statusPanel.SuspendLayout();
      this.linkLabelPanel.SuspendLayout();
      this.centerPanel.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.centerPicBox)).BeginInit();
      this.SuspendLayout();
      // 
      // helpBox
      // 
      this.helpBox.Image = Resources.help;
      this.helpBox.Location = new System.Drawing.Point(238, 4);
      this.helpBox.Margin = new System.Windows.Forms.Padding(0);
      this.helpBox.Name = "helpBox";
      this.helpBox.Size = new System.Drawing.Size(18, 22);
      this.helpBox.TabIndex = 3;
      this.helpBox.TabStop = false;
      this.toolTip1.SetToolTip(this.helpBox, "Click to see help document");
      this.helpBox.MouseLeave += new System.EventHandler(this.helpBox_MouseLeave);
      this.helpBox.MouseClick += new System.Windows.Forms.MouseEventHandler(this.helpBox_MouseClick);
      this.helpBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.helpBox_MouseDown);
      this.helpBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.helpBox_MouseUp);
      this.helpBox.MouseEnter += new System.EventHandler(this.helpBox_MouseEnter);
      // 
      // refreshBox
      // 
      this.refreshBox.Image = Resources.RefNormal;
      this.refreshBox.Location = new System.Drawing.Point(258, 4);
      this.refreshBox.Margin = new System.Windows.Forms.Padding(0);
      this.refreshBox.Name = "refreshBox";
      this.refreshBox.Size = new System.Drawing.Size(18, 21);
      this.refreshBox.TabIndex = 2;
      this.refreshBox.TabStop = false;
      this.toolTip1.SetToolTip(this.refreshBox, "Click to refresh the values");
      this.refreshBox.MouseLeave += new System.EventHandler(this.refreshBox_MouseLeave);
      this.refreshBox.MouseClick += new System.Windows.Forms.MouseEventHandler(this.RefreshButtonClicked);
      this.refreshBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.refreshBox_MouseDown);
      this.refreshBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.refreshBox_MouseUp);
      this.refreshBox.MouseEnter += new System.EventHandler(this.refreshBox_MouseEnter);
      // 
      // settingsBox
      // 
      this.settingsBox.Image = Resources.Settings;
      this.settingsBox.Location = new System.Drawing.Point(278, 4);
      this.settingsBox.Margin = new System.Windows.Forms.Padding(0);
      this.settingsBox.Name = "settingsBox";
      this.settingsBox.Size = new System.Drawing.Size(18, 22);
      this.settingsBox.TabIndex = 1;
      this.settingsBox.TabStop = false;
      this.toolTip1.SetToolTip(this.settingsBox, "Click to view / change the settings");
      this.settingsBox.MouseLeave += new System.EventHandler(this.settingsBox_MouseLeave);
      this.settingsBox.MouseClick += new System.Windows.Forms.MouseEventHandler(this.SettingsButtonClicked);
      this.settingsBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.settingsBox_MouseDown);
      this.settingsBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.settingsBox_MouseUp);
      this.settingsBox.MouseEnter += new System.EventHandler(this.settingsBox_MouseEnter);
      // 
      // closeBox
      // 
      this.closeBox.Image = Resources.Close;
      this.closeBox.Location = new System.Drawing.Point(298, 5);
      this.closeBox.Margin = new System.Windows.Forms.Padding(0);
      this.closeBox.Name = "closeBox";
      this.closeBox.Size = new System.Drawing.Size(18, 21);
      this.closeBox.TabIndex = 0;
      this.closeBox.TabStop = false;
      this.toolTip1.SetToolTip(this.closeBox, "Click to close the application");
      this.closeBox.MouseLeave += new System.EventHandler(this.closeBox_MouseLeave);
      this.closeBox.Click += new System.EventHandler(this.closeBox_Click);
      this.closeBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.closeBox_MouseDown);
      this.closeBox.MouseEnter += new System.EventHandler(this.closeBox_MouseEnter);
      // 
      // melogoPicBox
      // 
      this.melogoPicBox.Cursor = System.Windows.Forms.Cursors.Hand;
      this.melogoPicBox.Image = Resources.mebiglogo;
      this.melogoPicBox.Location = new System.Drawing.Point(81, 456);
      this.melogoPicBox.Name = "melogoPicBox";
      this.melogoPicBox.Size = new System.Drawing.Size(159, 49);
      this.melogoPicBox.TabIndex = 3;
      this.melogoPicBox.TabStop = false;
      this.melogoPicBox.MouseClick += new System.Windows.Forms.MouseEventHandler(this.melogoPicBox_MouseClick);
      // 
      // tableLayoutPanel1
      // 
      this.tableLayoutPanel1.AutoScroll = true;
      this.tableLayoutPanel1.BackColor = System.Drawing.Color.FromArgb(65, 71, 85);
      this.tableLayoutPanel1.ColumnCount = 1;
      this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tableLayoutPanel1.Controls.Add(this.topPanel, 0, 0);
      this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 0, 2);
      this.tableLayoutPanel1.Controls.Add(this.panel2, 0, 3);
      this.tableLayoutPanel1.Controls.Add(this.centerPanel, 0, 1);
      this.tableLayoutPanel1.Location = new System.Drawing.Point(4, 4);
      this.tableLayoutPanel1.Name = "tableLayoutPanel1";
      this.tableLayoutPanel1.RowCount = 4;
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 33F));
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));
      this.tableLayoutPanel1.Size = new System.Drawing.Size(320, 446);
      this.tableLayoutPanel1.TabIndex = 1;
      // 
      // topPanel
      // 
      this.topPanel.BackColor = System.Drawing.Color.FromArgb(65, 71, 85);
      this.topPanel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
      this.topPanel.Controls.Add(this.titleLabel);
      this.topPanel.Controls.Add(this.helpBox);
      this.topPanel.Controls.Add(this.refreshBox);
      this.topPanel.Controls.Add(this.settingsBox);
      this.topPanel.Controls.Add(this.closeBox);
      this.topPanel.Location = new System.Drawing.Point(0, 0);
      this.topPanel.Margin = new System.Windows.Forms.Padding(0);
      this.topPanel.Name = "topPanel";
      this.topPanel.Size = new System.Drawing.Size(320, 34);
      this.topPanel.TabIndex = 0;
      this.topPanel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.FormMouseMove);
      this.topPanel.MouseClick += new System.Windows.Forms.MouseEventHandler(this.FormClicked);
      this.topPanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FormMouseDown);
      this.topPanel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.FormMouseUp);
      // 
      // titleLabel
      // 
      this.titleLabel.AutoSize = true;
      this.titleLabel.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.titleLabel.ForeColor = System.Drawing.Color.FromArgb(198, 195, 198);
      this.titleLabel.Location = new System.Drawing.Point(9, 4);
      this.titleLabel.Name = "titleLabel";
      this.titleLabel.Size = new System.Drawing.Size(161, 19);
      this.titleLabel.TabIndex = 4;
      this.titleLabel.Text = "VM Health Monitor";
      this.titleLabel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.FormMouseMove);
      this.titleLabel.MouseClick += new System.Windows.Forms.MouseEventHandler(this.FormClicked);
      this.titleLabel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FormMouseDown);
      this.titleLabel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.FormMouseUp);
      // 
      // tableLayoutPanel2
      // 
      this.tableLayoutPanel2.ColumnCount = 2;
      this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
      this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
      this.tableLayoutPanel2.Controls.Add(this.hostLabel1, 0, 0);
      this.tableLayoutPanel2.Controls.Add(this.hostLabel2, 1, 0);
      this.tableLayoutPanel2.Location = new System.Drawing.Point(0, 391);
      this.tableLayoutPanel2.Margin = new System.Windows.Forms.Padding(0);
      this.tableLayoutPanel2.Name = "tableLayoutPanel2";
      this.tableLayoutPanel2.RowCount = 1;
      this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
      this.tableLayoutPanel2.Size = new System.Drawing.Size(320, 30);
      this.tableLayoutPanel2.TabIndex = 2;
      // 
      // hostLabel1
      // 
      this.hostLabel1.AutoSize = true;
      this.hostLabel1.BackColor = System.Drawing.Color.FromArgb(65, 71, 85);
      this.hostLabel1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.hostLabel1.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.hostLabel1.ForeColor = System.Drawing.Color.Black;
      this.hostLabel1.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.hostLabel1.Location = new System.Drawing.Point(0, 0);
      this.hostLabel1.Margin = new System.Windows.Forms.Padding(0, 0, 1, 0);
      this.hostLabel1.Name = "hostLabel1";
      this.hostLabel1.Size = new System.Drawing.Size(159, 30);
      this.hostLabel1.TabIndex = 0;
      this.hostLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      this.hostLabel1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.TabLabelMouseClicked);
      // 
      // hostLabel2
      // 
      this.hostLabel2.AutoSize = true;
      this.hostLabel2.BackColor = System.Drawing.Color.FromArgb(65, 71, 85);
      this.hostLabel2.Dock = System.Windows.Forms.DockStyle.Fill;
      this.hostLabel2.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.hostLabel2.ForeColor = System.Drawing.Color.Black;
      this.hostLabel2.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.hostLabel2.Location = new System.Drawing.Point(161, 0);
      this.hostLabel2.Margin = new System.Windows.Forms.Padding(1, 0, 3, 0);
      this.hostLabel2.Name = "hostLabel2";
      this.hostLabel2.Size = new System.Drawing.Size(156, 30);
      this.hostLabel2.TabIndex = 1;
      this.hostLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      this.hostLabel2.MouseClick += new System.Windows.Forms.MouseEventHandler(this.TabLabelMouseClicked);
      // 
      // panel2
      // 
      this.panel2.BackColor = System.Drawing.Color.FromArgb(65, 71, 85);
      this.panel2.Controls.Add(this.statusPanel);
      this.panel2.Controls.Add(this.linkLabelPanel);
      this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panel2.Location = new System.Drawing.Point(0, 424);
      this.panel2.Margin = new System.Windows.Forms.Padding(0);
      this.panel2.Name = "panel2";
      this.panel2.Size = new System.Drawing.Size(320, 22);
      this.panel2.TabIndex = 3;
      // 
      // statusPanel
      // 
      this.statusPanel.Controls.Add(this.statusLabel);
      this.statusPanel.Controls.Add(this.progressBar);
      this.statusPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.statusPanel.Location = new System.Drawing.Point(0, 0);
      this.statusPanel.Margin = new System.Windows.Forms.Padding(0);
      this.statusPanel.Name = "statusPanel";
      this.statusPanel.Size = new System.Drawing.Size(320, 22);
      this.statusPanel.TabIndex = 0;
      // 
      // statusLabel
      // 
      this.statusLabel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      this.statusLabel.AutoSize = true;
      this.statusLabel.ForeColor = System.Drawing.Color.FromArgb(198, 195, 198);
      this.statusLabel.Location = new System.Drawing.Point(65, 3);
      this.statusLabel.Margin = new System.Windows.Forms.Padding(0);
      this.statusLabel.Name = "statusLabel";
      this.statusLabel.Size = new System.Drawing.Size(63, 13);
      this.statusLabel.TabIndex = 1;
      this.statusLabel.Text = "Loading . . .";
      // 
      // progressBar
      // 
      this.progressBar.ForeColor = System.Drawing.Color.FromArgb(198, 195, 198);
      this.progressBar.Location = new System.Drawing.Point(3, 3);
      this.progressBar.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
      this.progressBar.Name = "progressBar";
      this.progressBar.Size = new System.Drawing.Size(56, 13);
      this.progressBar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
      this.progressBar.TabIndex = 0;
      // 
      // linkLabelPanel
      // 
      this.linkLabelPanel.Controls.Add(this.linkLabel);
      this.linkLabelPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.linkLabelPanel.Location = new System.Drawing.Point(0, 0);
      this.linkLabelPanel.Margin = new System.Windows.Forms.Padding(0);
      this.linkLabelPanel.Name = "linkLabelPanel";
      this.linkLabelPanel.Size = new System.Drawing.Size(320, 22);
      this.linkLabelPanel.TabIndex = 1;
      // 
      // linkLabel
      // 
      this.linkLabel.AutoSize = true;
      this.linkLabel.BackColor = System.Drawing.Color.FromArgb(65, 71, 85);
      this.linkLabel.Cursor = System.Windows.Forms.Cursors.Hand;
      this.linkLabel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.linkLabel.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.linkLabel.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
      this.linkLabel.LinkColor = System.Drawing.Color.FromArgb(184, 188, 189);
      this.linkLabel.Location = new System.Drawing.Point(0, 0);
      this.linkLabel.Name = "linkLabel";
      this.linkLabel.Size = new System.Drawing.Size(199, 16);
      this.linkLabel.TabIndex = 0;
      this.linkLabel.TabStop = true;
      this.linkLabel.Text = "Monitor more VMWare Servers >>";
      this.linkLabel.MouseLeave += new System.EventHandler(this.linkLabel_MouseLeave);
      this.linkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel_LinkClicked);
      this.linkLabel.MouseEnter += new System.EventHandler(this.linkLabel_MouseEnter);
      // 
      // centerPanel
      // 
      this.centerPanel.Controls.Add(this.centerPicBox);
      this.centerPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.centerPanel.Location = new System.Drawing.Point(0, 40);
      this.centerPanel.Margin = new System.Windows.Forms.Padding(0);
      this.centerPanel.Name = "centerPanel";
      this.centerPanel.Size = new System.Drawing.Size(320, 351);
      this.centerPanel.TabIndex = 4;
      // 
      // centerPicBox
      // 
      this.centerPicBox.Dock = System.Windows.Forms.DockStyle.Fill;
      this.centerPicBox.Image = Resources.StartPicture;
      this.centerPicBox.Location = new System.Drawing.Point(0, 0);
      this.centerPicBox.Margin = new System.Windows.Forms.Padding(0);
      this.centerPicBox.Name = "centerPicBox";
      this.centerPicBox.Size = new System.Drawing.Size(320, 351);
      this.centerPicBox.TabIndex = 0;
      this.centerPicBox.TabStop = false;
      // 
      // Form1
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.AutoScroll = true;
      this.AutoSize = true;
      this.BackColor = System.Drawing.Color.FromArgb(65, 71, 85);
      this.ClientSize = new System.Drawing.Size(325, 508);
      this.Controls.Add(this.melogoPicBox);
      this.Controls.Add(this.tableLayoutPanel1);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
      this.HelpButton = true;
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.Name = "Form1";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.FormHelpButtonClicked);
      this.Shown += new System.EventHandler(this.Form1_Shown);
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
      ((System.ComponentModel.ISupportInitialize)(this.helpBox)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.refreshBox)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.settingsBox)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.closeBox)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.melogoPicBox)).EndInit();
      this.tableLayoutPanel1.ResumeLayout(false);
      this.topPanel.ResumeLayout(false);
      this.topPanel.PerformLayout();
      this.tableLayoutPanel2.ResumeLayout(false);
      this.tableLayoutPanel2.PerformLayout();
      this.panel2.ResumeLayout(false);
      this.statusPanel.ResumeLayout(false);
      this.statusPanel.PerformLayout();
      this.linkLabelPanel.ResumeLayout(false);
      this.linkLabelPanel.PerformLayout();
      this.centerPanel.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.centerPicBox)).EndInit();
      this.ResumeLayout(false);
    }

    public delegate void DataRetrievalCompleted();
	}
}
