using System;
using Vim25Api;

namespace VMProgressBar
{
    /// <summary>
    /// The figures of a host or a VM as the host reports them: CPU and MEM in hundredths of a
    /// percent, disk and network in KBps.
    /// </summary>
    public class VMData
    {
        public String name;
        public bool PowerOn;
        public String GuestOSName;
        public ManagedObjectReference VirtualMachine;
        public long CPU;
        public long MEM;
        public long NetRx;
        public long NetTx;
        public long DiskRead;
        public long DiskWrite;
    }
}
