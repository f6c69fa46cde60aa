/*
 * Drives the main window through TestHost. The static constructor writes three host files, each
 * with host CPU 1250 and memory 4000, one powered-on VM with CPU 500 and one powered-off VM. Each
 * test opens a window on one or two of these hosts, acts on its controls or handlers, and checks
 * labels, tables, bars, owned forms and worker threads. Tests close the window with
 * TestHost.close, most of them in a finally block, so its workers and status timer end before the
 * next test.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using VMMonitor;
using VMProgressBar;
using Xunit;

namespace VMMonitor.Tests
{
    public class MainWindowTests
    {
        /// <summary>
        /// Runs once before any test here, so every host a test opens already has its file; of the
        /// two VMs, only the powered-on one carries a counter.
        /// </summary>
        static MainWindowTests()
        {
            foreach (String name in new String[] { "esx-one", "esx-two", "esx-three" })
            {
                TestHost.write(name, TestHost.counter("cpu.usage.average", "1250") + TestHost.counter("mem.usage.average", "4000")
                    + "<vm name=\"vm-" + name + "\" powerState=\"poweredOn\" guestOS=\"Linux\">"
                    + TestHost.counter("cpu.usage.average", "500") + "</vm>"
                    + "<vm name=\"vm2-" + name + "\" powerState=\"poweredOff\" guestOS=\"Linux\"/>");
            }
        }

        /// <summary>
        /// Paints the bar off screen and samples its left edge at half height, the pixel that is
        /// compared with the bar's normal, warning and critical colours.
        /// </summary>
        private static Color drawn(UsageBar bar)
        {
            using (Bitmap bitmap = new Bitmap(bar.Width, bar.Height))
            {
                bar.DrawToBitmap(bitmap, new Rectangle(0, 0, bar.Width, bar.Height));
                return bitmap.GetPixel(0, bar.Height / 2);
            }
        }

        [Fact]
        public void savedHostShowsWhenItAnswersBeforeTheWindowOpens()
        {
            // The host list is filled before Form1 is built, so the constructor starts the worker
            // for esx-one itself, which is why the thread is already in threadHash;
            // TestHost.mainWindow instead enters hosts after the form is shown.
            GeneralUtil.vmHostList = new Hashtable();
            GeneralUtil.vmHostList.Add("esx-one", TestHost.details("esx-one", 443, "root", "pw"));
            Form1 form = new Form1();
            try
            {
                // The worker has handed on the host's figures once it sleeps until the next refresh.
                Thread worker = (Thread)TestHost.threads(form)["esx-one"];
                while ((worker.ThreadState & ThreadState.WaitSleepJoin) == 0)
                    Thread.Sleep(20);
                // Showing the form only after the worker has delivered checks that figures handed
                // on before the window was visible still produce the host's table.
                form.Show();
                TestHost.pump(() => TestHost.tables(form).Count == 1);
                Assert.Equal("esx-one", TestHost.find<Label>(form, "hostLabel1").Text);
            }
            finally
            {
                TestHost.close(form);
            }
        }

        [Fact]
        public void hostDataWithoutTheHostLeavesTheWindowEnabledAndSaysSo()
        {
            Form1 form = TestHost.mainWindow("esx-one");
            try
            {
                // loadData hands on no ServerData when the host returned no host system.
                form.populateGUI(new VMHostDetails(), EventArgs.Empty);
                // A delivery the handler cannot display must not leave the form disabled.
                Assert.True(form.Enabled);
                Assert.StartsWith("Retrieval failed :: ", TestHost.find<Label>(form, "statusLabel").Text);
            }
            finally
            {
                TestHost.close(form);
            }
        }

        [Fact]
        public void thresholdsReachEveryBarAndSetItsColour()
        {
            Form1 form = TestHost.mainWindow("esx-one", "esx-two");
            try
            {
                // As the asserts below show, these arguments give a CPU warning of 10, a memory
                // warning of 20 and a critical value of 40 for both, and updateThresholdValues
                // must pass them to the host bars and to both VM panels of every table.
                GeneralUtil.setThresholds(40, 10, 20, 40, 5);
                form.updateThresholdValues();
                foreach (TableLayoutPanel table in TestHost.tables(form))
                {
                    ServerDetails host = (ServerDetails)table.Controls[0];
                    UsageBar[] bars = { host.graph_CPU, host.graph_Mem,
                        ((VMDetails)table.Controls[1]).cpuGraph, ((VMDetails)table.Controls[1]).memGraph,
                        ((VMDetails)table.Controls[2]).cpuGraph, ((VMDetails)table.Controls[2]).memGraph };
                    Assert.Equal(new int[] { 10, 20, 10, 20, 10, 20 }, bars.Select(bar => bar.Warning));
                    Assert.Equal(new int[] { 40, 40, 40, 40, 40, 40 }, bars.Select(bar => bar.Critical));
                    // The host's CPU is at 12 %, its memory at 40 %, the VM's CPU at 5 %.
                    Assert.Equal(UsageBar.WarningColor.ToArgb(), drawn(host.graph_CPU).ToArgb());
                    // Memory 4000 is 40 %, equal to the critical 40, so reaching the critical
                    // value already draws the critical colour; the host CPU at 12 % lies between
                    // 10 and 40 and draws the warning colour.
                    Assert.Equal(UsageBar.CriticalColor.ToArgb(), drawn(host.graph_Mem).ToArgb());
                    // The VM's CPU at 5 % is below the warning value of 10.
                    Assert.Equal(UsageBar.NormalColor.ToArgb(), drawn(bars[2]).ToArgb());
                }
            }
            finally
            {
                TestHost.close(form);
            }
        }

        [Fact]
        public void hostLabelsSwitchTablesAndVMPanelsCollapse()
        {
            Form1 form = TestHost.mainWindow("esx-one", "esx-two");
            try
            {
                // Each label click must bring that host's table to the front, index 0 of the
                // center panel's tables; clicking the second label first makes both clicks an
                // actual switch.
                foreach (String labelName in new String[] { "hostLabel2", "hostLabel1" })
                {
                    Label label = TestHost.find<Label>(form, labelName);
                    form.TabLabelMouseClicked(label, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
                    Assert.Equal(label.Text, ((ServerDetails)TestHost.tables(form)[0].Controls[0]).ServerData.name);
                }

                TableLayoutPanel front = TestHost.tables(form)[0];
                // Controls[2] is the powered-off VM's panel, and its first button toggles that
                // panel's row, row 2, between a collapsed 25 and an open 140.
                Button collapse = front.Controls[2].Controls.OfType<Button>().First();
                collapse.PerformClick();
                Assert.Equal(25f, front.RowStyles[2].Height);
                collapse.PerformClick();
                Assert.Equal(140f, front.RowStyles[2].Height);
            }
            finally
            {
                TestHost.close(form);
            }
        }

        [Fact]
        public void aHostEnteredInPlaceOfTheFirstTakesTheFirstLabel()
        {
            Form1 form = TestHost.mainWindow("esx-one", "esx-two");
            try
            {
                String kept = TestHost.find<Label>(form, "hostLabel2").Text;
                // Slot 1 gets a new host while slot 2 keeps the current second host, so the window
                // must still hold two tables and show the new host under the first label.
                TestHost.enterHosts(form, "esx-three", kept);
                // Waits for the first label to hold text as well, not only for two tables to
                // exist.
                TestHost.pump(() => TestHost.tables(form).Count == 2 && TestHost.find<Label>(form, "hostLabel1").Text.Length > 0);
                Assert.Equal("esx-three", TestHost.find<Label>(form, "hostLabel1").Text);
                Assert.Equal(kept, TestHost.find<Label>(form, "hostLabel2").Text);
            }
            finally
            {
                TestHost.close(form);
            }
        }

        [Fact]
        public void rightClickOnTheTitleLeavesTheWindowAsItWas()
        {
            Form1 form = TestHost.mainWindow("esx-one");
            try
            {
                // A right click at (20, 10) on the title label goes to the window's click handler;
                // afterwards the window must be neither hidden nor out of the normal state.
                form.FormClicked(TestHost.find<Label>(form, "titleLabel"), new MouseEventArgs(MouseButtons.Right, 1, 20, 10, 0));
                Application.DoEvents();
                Assert.True(form.Visible);
                Assert.Equal(FormWindowState.Normal, form.WindowState);
            }
            finally
            {
                TestHost.close(form);
            }
        }

        [Fact]
        public void closingTheMainWindowStopsEveryWorker()
        {
            Form1 form = TestHost.mainWindow("esx-one", "esx-two");
            // The thread table is read before closing, because TestHost.close disposes the form;
            // the workers must already be dead when close returns, since the checks follow at
            // once.
            Hashtable threads = TestHost.threads(form);
            Assert.Equal(2, threads.Count);
            TestHost.close(form);
            foreach (Thread thread in threads.Values)
            {
                Assert.False(thread.IsAlive);
            }
        }

        [Fact]
        public void tipWindowOpensBesideTheMainWindow()
        {
            Form1 form = TestHost.mainWindow("esx-one");
            try
            {
                // Opening the window must create exactly one owned TipForm, visible, at the same
                // height, more than 6 pixels right of the main window's left edge, and with text
                // in its single label.
                TipForm tip = form.OwnedForms.OfType<TipForm>().Single();
                Assert.True(tip.Visible);
                Assert.Equal(form.DesktopLocation.Y, tip.DesktopLocation.Y);
                Assert.True(tip.DesktopLocation.X > form.DesktopLocation.X + 6);
                Assert.NotEmpty(tip.Controls.OfType<Label>().Single().Text);
            }
            finally
            {
                TestHost.close(form);
            }
        }
    }
}
