/*
 * Checks how hosts, thresholds and the refresh interval pass from the ServerSettings dialog
 * through GeneralUtil to the settings file and back, and how Form1 sorts an edited host list into
 * new, changed and deleted hosts. The first test fills the dialog, writes the file, empties the
 * in-memory values and reads them back. The others call Form1.identifyChanges directly, and remove
 * a host whose connection failed by entering the hosts again.
 */
using System;
using System.Collections;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using VMMonitor;
using VMProgressBar;
using Xunit;

namespace VMMonitor.Tests
{
    public class SettingsTests
    {
        /// <summary>
        /// Sets a dialog field found by control name, the way a user would type into it.
        /// </summary>
        private static void enter(ServerSettings settings, String name, int value)
        {
            TestHost.find<NumericUpDown>(settings, name).Value = value;
        }

        [Fact]
        public void firstStartSavesTheDialogsHostsThresholdsAndIntervalForTheNextStart()
        {
            File.Delete(GeneralUtil.settingsFile);
            // With no settings file, readServerDetails reports false.
            Assert.False(GeneralUtil.readServerDetails());

            ServerSettings settings = ServerSettings.getInstance();
            Hashtable entered = new Hashtable();
            entered.Add("esx-a", TestHost.details("esx-a", 8443, "admin", "secret"));
            settings.populateDetails(entered);
            enter(settings, "cpuWarning", 55);
            enter(settings, "cpuCritical", 85);
            enter(settings, "memWarning", 60);
            enter(settings, "memCritical", 95);
            enter(settings, "refreshInterval", 3);
            GeneralUtil.vmHostList = settings.getVMHostList();
            GeneralUtil.writeToFile(GeneralUtil.vmHostList);

            // The next start begins with nothing in memory.
            GeneralUtil.vmHostList = new Hashtable();
            // Thresholds of 1 make sure that the values checked below come back from the file, not
            // from what was set in memory.
            GeneralUtil.setThresholds(1, 1, 1, 1, 1);
            Assert.True(GeneralUtil.readServerDetails());
            VMHostDetails host = (VMHostDetails)GeneralUtil.getVMHostList()["esx-a"];
            Assert.Single(GeneralUtil.getVMHostList());
            Assert.Equal(8443, host.PortNumber);
            Assert.Equal("admin", host.UserName);
            Assert.Equal("secret", host.Password);
            Assert.Equal(new int[] { 55, 85, 60, 95 }, new int[] { GeneralUtil.getCpuWarning(),
                GeneralUtil.getCpuCritical(), GeneralUtil.getMemWarning(), GeneralUtil.getMemCritical() });
            // A freshly built ServerSettings also reports the interval of 3 that was entered.
            Assert.Equal(3, new ServerSettings().getRefreshInterval());
        }

        [Fact]
        public void identifyChangesSortsNewChangedAndRemovedHosts()
        {
            // With an empty host list, the new Form1 has no host to connect to.
            GeneralUtil.vmHostList = new Hashtable();
            Form1 form = new Form1();
            Hashtable old = new Hashtable();
            foreach (String name in new String[] { "same", "user", "password", "port", "removed" })
            {
                old.Add(name, TestHost.details(name, 443, "root", "pw"));
            }
            Hashtable entered = new Hashtable();
            entered.Add("same", TestHost.details("same", 443, "root", "pw"));
            entered.Add("user", TestHost.details("user", 443, "admin", "pw"));
            entered.Add("password", TestHost.details("password", 443, "root", "other"));
            entered.Add("port", TestHost.details("port", 8443, "root", "pw"));
            entered.Add("new", TestHost.details("new", 443, "root", "pw"));

            // A host counts as changed when its user, password or port differs, and changed hosts
            // appear both as new and as changed; the unchanged host is in no list, and a host
            // missing from the entries is deleted.
            Hashtable changes = form.identifyChanges(old, entered);
            Assert.Equal(new String[] { "new", "password", "port", "user" }, sorted(changes["newHosts"]));
            Assert.Equal(new String[] { "password", "port", "user" }, sorted(changes["changedHosts"]));
            Assert.Equal(new String[] { "removed" }, sorted(changes["deleted"]));

            // With nothing entered, the result holds a single key, deleted, listing all five old
            // hosts.
            changes = form.identifyChanges(old, new Hashtable());
            Assert.Single(changes);
            Assert.Equal(new String[] { "password", "port", "removed", "same", "user" }, sorted(changes["deleted"]));
            TestHost.close(form);
        }

        [Fact]
        public void aHostWhoseConnectionFailedCanBeRemoved()
        {
            GeneralUtil.vmHostList = new Hashtable();
            Form1 form = new Form1();
            form.Show();
            try
            {
                TestHost.enterHosts(form, "esx-none");
                ((Thread)TestHost.threads(form)["esx-none"]).Join();
                form.ConnectionFailedEventHandler("esx-none", EventArgs.Empty);
                // Entering no host names blanks both slots, and the failed host must then be gone
                // from the saved list.
                TestHost.enterHosts(form);
                Assert.Empty(GeneralUtil.getVMHostList());
            }
            finally
            {
                TestHost.close(form);
            }
        }

        /// <summary>
        /// Copies and sorts a result list so that the comparisons don't depend on the order in
        /// which identifyChanges filled it.
        /// </summary>
        private static String[] sorted(object list)
        {
            ArrayList names = new ArrayList((ArrayList)list);
            names.Sort();
            return (String[])names.ToArray(typeof(String));
        }
    }
}
