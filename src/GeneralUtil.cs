using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Xml.Linq;
using VMProgressBar;

namespace VMMonitor
{
    /// <summary>
    /// The saved hosts, thresholds and refresh interval, read from and written to the settings
    /// file, and the tips shown at start.
    /// </summary>
    static class GeneralUtil
    {
        /// <summary>
        /// Host name to VMHostDetails of every host that is monitored.
        /// </summary>
        public static Hashtable vmHostList = new Hashtable();

        public static String settingsFile = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
            Path.Combine("VMMonitor", "settings.xml"));

        /// <summary>
        /// Minutes between two refreshes.
        /// </summary>
        public static int refreshInterval = 5;

        private static int cpuWarning = 70;
        private static int cpuCritical = 90;
        private static int memWarning = 70;
        private static int memCritical = 90;
        private static Random random = new Random();

        private static String[] tips = {
            "Click the settings icon to add or remove a host, or to change the thresholds and the refresh interval.",
            "Click the refresh icon, or a host's Refresh button, to fetch new figures at once.",
            "With two hosts, click a host's name below the panels to switch between them.",
            "Click - on a host or VM panel to collapse it, and + to expand it again.",
            "A CPU or memory bar turns orange at the warning threshold and red at the critical threshold."
        };

        /// <summary>
        /// Reads the saved hosts, thresholds and refresh interval; false when nothing is saved.
        /// </summary>
        public static bool readServerDetails()
        {
            if (!File.Exists(settingsFile))
            {
                return false;
            }
            XElement settings = XElement.Load(settingsFile);
            setThresholds((int)settings.Attribute("cpuCritical"), (int)settings.Attribute("cpuWarning"),
                (int)settings.Attribute("memWarning"), (int)settings.Attribute("memCritical"),
                (int)settings.Attribute("refreshInterval"));
            vmHostList = new Hashtable();
            foreach (XElement host in settings.Elements("host"))
            {
                VMHostDetails details = new VMHostDetails();
                details.HostName = (String)host.Attribute("name");
                details.PortNumber = (int)host.Attribute("port");
                details.UserName = (String)host.Attribute("user");
                details.Password = (String)host.Attribute("password");
                vmHostList.Add(details.HostName, details);
            }
            return true;
        }

        /// <summary>
        /// Saves the hosts with the thresholds and refresh interval of the settings dialog, which
        /// then apply.
        /// </summary>
        public static void writeToFile(Hashtable hostList)
        {
            ServerSettings serverSettings = ServerSettings.getInstance();
            setThresholds(serverSettings.getCpuCritical(), serverSettings.getCpuWarning(), serverSettings.getMemWarning(),
                serverSettings.getMemCritical(), serverSettings.getRefreshInterval());
            XElement settings = new XElement("settings",
                new XAttribute("cpuWarning", cpuWarning), new XAttribute("cpuCritical", cpuCritical),
                new XAttribute("memWarning", memWarning), new XAttribute("memCritical", memCritical),
                new XAttribute("refreshInterval", refreshInterval));
            foreach (VMHostDetails details in hostList.Values)
            {
                settings.Add(new XElement("host", new XAttribute("name", details.HostName),
                    new XAttribute("port", details.PortNumber), new XAttribute("user", details.UserName),
                    new XAttribute("password", details.Password)));
            }
            Directory.CreateDirectory(Path.GetDirectoryName(settingsFile));
            settings.Save(settingsFile);
        }

        public static Hashtable getVMHostList()
        {
            return vmHostList;
        }

        /// <summary>
        /// The name of this machine.
        /// </summary>
        public static String getHostName()
        {
            return Dns.GetHostName();
        }

        public static String gettip()
        {
            return tips[random.Next(tips.Length)];
        }

        public static int getCpuWarning()
        {
            return cpuWarning;
        }

        public static int getCpuCritical()
        {
            return cpuCritical;
        }

        public static int getMemWarning()
        {
            return memWarning;
        }

        public static int getMemCritical()
        {
            return memCritical;
        }

        public static void setThresholds(int cpuCrit, int cpuWarn, int memWarn, int memCrit, int interval)
        {
            cpuCritical = cpuCrit;
            cpuWarning = cpuWarn;
            memWarning = memWarn;
            memCritical = memCrit;
            refreshInterval = interval;
        }
    }
}
