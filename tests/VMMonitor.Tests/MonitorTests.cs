/*
 * Checks the figures that the main window and WorkerThread take from host files. The static
 * constructor writes esx-mon, where each counter holds two values: the first is shown on opening
 * and the second after a refresh. CPU and memory values are hundredths of a percent, so 1250 shows
 * as 12.50 % and 1830 as 18.30 %, while disk and network values appear unchanged as KBps. Other
 * tests call loadData directly on a worker and read its status messages or the VMHostDetails it
 * passes to dataRetrieved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VMMonitor;
using VMProgressBar;
using Xunit;

namespace VMMonitor.Tests
{
    public class MonitorTests
    {
        static MonitorTests()
        {
            TestHost.write("esx-mon",
                TestHost.counter("cpu.usage.average", "1250 1830") + TestHost.counter("mem.usage.average", "4000 4200")
                + TestHost.counter("disk.read.average", "300 310") + TestHost.counter("disk.write.average", "200 210")
                + TestHost.counter("net.received.average", "90 95") + TestHost.counter("net.transmitted.average", "60 65")
                + "<vm name=\"web\" powerState=\"poweredOn\" guestOS=\"Debian Linux\">"
                + TestHost.counter("cpu.usage.average", "500 700") + TestHost.counter("mem.usage.average", "2500 2600")
                + TestHost.counter("net.received.average", "40 45") + TestHost.counter("net.transmitted.average", "30 35")
                + "</vm><vm name=\"idle\" powerState=\"poweredOff\" guestOS=\"Windows Server\"/>");
        }

        [Fact]
        public void mainWindowShowsTheHostAndEachVM()
        {
            Form1 form = TestHost.mainWindow("esx-mon");
            try
            {
                ServerDetails host = (ServerDetails)TestHost.tables(form)[0].Controls[0];
                // The host line counts both VMs and the one powered on, and the version line joins
                // the product and version attributes that TestHost.write puts on the host; empty
                // labels and the fixed CPU and Memory captions are filtered out so that only data
                // labels are compared, in order.
                Assert.Equal(new String[] { "esx-mon", "VMware ESX 4.1.0", "VMs: 2   Up: 1", "12.50 %", "40.00 %",
                    "Disk  Read: 300 KBps  Write: 200 KBps", "Network  Rx: 90 KBps  Tx: 60 KBps" },
                    TestHost.texts(host).Where(text => text.Length > 0 && text != "CPU" && text != "Memory"));
                VMDetails web = (VMDetails)TestHost.tables(form)[0].Controls[1];
                Assert.Equal(new String[] { "web", "Debian Linux", "Powered on", "5.00 %", "25.00 %",
                    "Network  Rx: 40 KBps  Tx: 30 KBps" },
                    TestHost.texts(web).Where(text => text.Length > 0 && text != "CPU" && text != "Memory"));
                VMDetails idle = (VMDetails)TestHost.tables(form)[0].Controls[2];
                // idle has no counters in its file, so only its name, OS and power-state labels
                // are compared.
                Assert.Equal(new String[] { "idle", "Windows Server", "Powered off" }, TestHost.texts(idle).Take(3));
            }
            finally
            {
                TestHost.close(form);
            }
        }

        [Fact]
        public void refreshIconShowsTheNextFiguresOfHostAndVMs()
        {
            Form1 form = TestHost.mainWindow("esx-mon");
            try
            {
                ServerDetails host = (ServerDetails)TestHost.tables(form)[0].Controls[0];
                VMDetails web = (VMDetails)TestHost.tables(form)[0].Controls[1];
                // A refresh makes the worker fetch again and take each counter's second value; the
                // wait is on the VM's 700, shown as 7.00 %, and the network and host figures are
                // checked after it.
                form.RefreshButtonClicked(null, null);
                TestHost.pump(() => TestHost.texts(web).Contains("7.00 %"));
                Assert.Contains("Network  Rx: 45 KBps  Tx: 35 KBps", TestHost.texts(web));
                Assert.Contains("18.30 %", TestHost.texts(host));
                Assert.Contains("Disk  Read: 310 KBps  Write: 210 KBps", TestHost.texts(host));
            }
            finally
            {
                TestHost.close(form);
            }
        }

        [Fact]
        public void failedConnectionEndsLoadDataWithItsStatusAndNoData()
        {
            List<String> status = new List<String>();
            WorkerThread wrongPassword = TestHost.worker("esx-mon", 443, "wrong", status);
            bool retrieved = false;
            wrongPassword.dataRetrieved += delegate { retrieved = true; };
            // loadData runs on the test thread and returns after the failed login, and status
            // collects every updateStatus message through the handler TestHost.worker attached.
            wrongPassword.loadData();
            // Port 443 is left out of the URL, while port 8443 below appears in it.
            Assert.Contains("Connnecting to host . . . https://esx-mon/sdk", status);
            Assert.Equal("Connection failed:: esx-mon :: Cannot log in: incorrect user name or password.", status.Last());

            status.Clear();
            // No file was written for esx-none, so this connection fails as well, and only the
            // prefix of its message is checked.
            WorkerThread noHost = TestHost.worker("esx-none", 8443, "pw", status);
            noHost.dataRetrieved += delegate { retrieved = true; };
            noHost.loadData();
            Assert.Contains("Connnecting to host . . . https://esx-none:8443/sdk", status);
            Assert.StartsWith("Connection failed:: esx-none :: ", status.Last());
            // Neither failed worker raised dataRetrieved.
            Assert.False(retrieved);
        }

        [Fact]
        public void countersAHostLacksAndPoweredOffVMsStayUnset()
        {
            // esx-gaps has only a CPU counter, its powered-on VM only a memory counter, and its
            // powered-off VM a CPU counter of 4400.
            TestHost.write("esx-gaps", TestHost.counter("cpu.usage.average", "1500")
                + "<vm name=\"on\" powerState=\"poweredOn\" guestOS=\"Linux\">" + TestHost.counter("mem.usage.average", "3300") + "</vm>"
                + "<vm name=\"off\" powerState=\"poweredOff\" guestOS=\"Linux\">" + TestHost.counter("cpu.usage.average", "4400") + "</vm>");
            WorkerThread worker = TestHost.worker("esx-gaps", 443, "pw", new List<String>());
            VMHostDetails retrieved = null;
            // Stopping the worker inside the handler lets loadData return once it has delivered,
            // so the asserts see the first figures.
            worker.dataRetrieved += details => { retrieved = details; worker.stopExecution(); };
            worker.loadData();

            Assert.Equal(1500, retrieved.ServerData.CPU);
            // MEM, DiskRead and NetTx stay 0 because the host file has no such counters.
            Assert.Equal(0, retrieved.ServerData.MEM + retrieved.ServerData.DiskRead + retrieved.ServerData.NetTx);
            VMData on = (VMData)retrieved.vmList[0];
            Assert.Equal(3300, on.MEM);
            Assert.Equal(0, on.CPU);
            // The powered-off VM's CPU stays 0 even though its file gives 4400.
            Assert.Equal(0, ((VMData)retrieved.vmList[1]).CPU);
        }
    }
}
