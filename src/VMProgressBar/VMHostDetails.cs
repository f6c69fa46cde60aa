using System;
using System.Collections;
using Vim25Api;

namespace VMProgressBar
{
    /// <summary>
    /// A host as the user entered it (name, port, login) and as the host reports itself: its DNS
    /// name, product and version, its own figures in ServerData and its VMs in vmList.
    /// </summary>
    public class VMHostDetails
    {
        public String HostName;
        public int PortNumber = 443;
        public String UserName;
        public String Password;
        public String DnsName;
        public String VMServerName;
        public String VMServerVersion;
        public ManagedObjectReference HostSystem;
        public VMData ServerData;
        public ArrayList vmList = new ArrayList();
    }
}
