/*
 * Connects to a VIM SDK endpoint over HTTPS, discovers a host and its virtual machines, and keeps
 * polling their performance counters, reporting through events. setHostDetails must run before
 * loadData, which blocks: initAll logs in and caches the service objects and the counter catalog
 * in counters and counterInfoMap. getHostAndVMNames fills a VMHostDetails. Then, for the host and
 * each powered-on VM, available metric ids, matching counters and query specs feed getPerfStats,
 * which writes averages into a VMData. dataRetrieved fires after the first pass; the loop then
 * sleeps, re-polls and fires dataRefreshed until stopExecution clears runFlag, then logs out.
 */
using System;
using System.Collections;
using VMMonitor;
using Vim25Api;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System.Threading;
using VMProgressBar;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

namespace VMMonitor
{
    /// <summary>
    /// One instance holds one login session and its cached service references. The fields that
    /// initAll fills are read by every later query, so the query methods depend on loadData having
    /// got past initAll. The public runFlag and the events are the links to other threads and
    /// forms.
    /// </summary>
    class WorkerThread
    {
        public delegate void ConnectionSuccess(String hostName);
        public event  ConnectionSuccess connectionSuccess;
        
        public delegate void ConnectionFailed(String hostName);
        public event ConnectionFailed connectionFailed;

        public delegate void CloseApplication();

        public delegate void UpdateStatus(String text);
        /// <summary>
        /// initAll invokes this directly for each connection step, and on failure it passes the
        /// host name and the exception message.
        /// </summary>
        public event UpdateStatus updateStatus;

        /// <summary>
        /// getCountersMap uses this to tell a full "group.name.rollup" counter name from a bare
        /// group name such as "cpu", which still has to be expanded to a default.
        /// </summary>
        private static String DOT = ".";
        

        public delegate void DataRetrievalCompleted(VMHostDetails vhd);
        /// <summary>
        /// loadData raises this once, after the host and every powered-on VM have been polled the
        /// first time. It runs on the thread running loadData, so WinForms handlers must marshal to
        /// the UI thread before touching controls.
        /// </summary>
        public event DataRetrievalCompleted dataRetrieved;

        public delegate void DataRefreshed(VMHostDetails vhd);
        /// <summary>
        /// Raised after each refresh cycle with the same VMHostDetails object that dataRetrieved
        /// carried; its VMData entries have been overwritten in place.
        /// </summary>
        public event DataRefreshed dataRefreshed;

        public delegate void ShowConnectingGUI(String host);
        /// <summary>
        /// loadData raises this first, with the name from GeneralUtil.getHostName() rather than the
        /// hostName field.
        /// </summary>
        public event ShowConnectingGUI showConGUI;

        //Web service objects
        private String VIM_HOST;
        /// <summary>
        /// loadData copies userName and passwd into these, so later changes to the public fields do
        /// not affect a connection already started.
        /// </summary>
        private String USER_NAME;
        private String PASSWORD;
        /// <summary>
        /// initVimPort creates this fresh each time. Its cookie container carries the session
        /// cookie from Login, so every later call on it runs in the logged-in session.
        /// </summary>
        private VimService VIM_SERVICE;
        /// <summary>
        /// Fetched once from the service instance and then kept, because the null guard in
        /// initServiceContent keeps the first result on a second call. sessionManager,
        /// propertyCollector, rootFolder and perfManager are all read from it.
        /// </summary>
        private ServiceContent SERVICE_CONTENT;
        /// <summary>
        /// Fixed reference to the service instance, typed and valued "ServiceInstance" by
        /// initSIMORef. It is the entry point for RetrieveServiceContent and for the server clock
        /// read through CurrentTime.
        /// </summary>
        private ManagedObjectReference SIMO_REF = new ManagedObjectReference();
        /// <summary>
        /// initPropertyCollector caches this from the service content; every RetrieveProperties
        /// call in this class goes through it.
        /// </summary>
        private ManagedObjectReference PROP_COLLECTOR;
        private ManagedObjectReference ROOT_FOLDER;
        private ManagedObjectReference PERF_MGR;
        private String STR_SERVICE_INSTANCE = "ServiceInstance";

        public String hostName;
        public String userName;
        public String passwd;

        /// <summary>
        /// Maps a counter key to its PerfCounterInfo and is filled by initPerfCounters.
        /// printPerfEntityMetricBase uses it to turn the counterId of a returned series back into a
        /// name.
        /// </summary>
        private Hashtable counterInfoMap = new Hashtable();
        /// <summary>
        /// Maps a counter name in "group.name.rollup" form to its integer key and is filled from
        /// the same catalog. getAvailableCounters and getPerfQuerySpec look names up here, so the
        /// names in hostVariables and vmVariables must use exactly this form.
        /// </summary>
        private Hashtable counters = new Hashtable();
        private ArrayList SPECIAL_VM_METRICIDS = new ArrayList();

        /// <summary>
        /// Appends on every call, so calling it twice doubles the entries; initAll calls it once
        /// per connection attempt.
        /// </summary>
        private void initDefaultPerfCounters()
        {
            SPECIAL_VM_METRICIDS.Add("disk.provisioned.latest");
            SPECIAL_VM_METRICIDS.Add("disk.unshared.latest");
            SPECIAL_VM_METRICIDS.Add("disk.used.latest");
            SPECIAL_VM_METRICIDS.Add("disk.deviceLatency.average");
        }

        /// <summary>
        /// Public so another thread can stop the polling loop. loadData checks it after each sleep,
        /// so a stop takes effect at the next wake-up, up to one refresh interval later.
        /// </summary>
        public Boolean runFlag = true;

        /// <summary>
        /// Maps the name of each powered-on VM to the metric ids found on the first pass, so
        /// refresh cycles reuse these instead of querying availability again. Hashtable.Add throws
        /// if two powered-on VMs share a name.
        /// </summary>
        public Hashtable perfMetricHash = new Hashtable();

        //Performance counter constants
        private String CPU = "cpu";
        /// <summary>
        /// getCountersMap expands a bare group name in a counter list to one of these defaults; for
        /// example, "mem" becomes "mem.consumed.average".
        /// </summary>
        private String CPU_DEFAULT = "cpu.usage.average";
        private String MEM = "mem";
        private String MEM_DEFAULT = "mem.consumed.average";
        private String NET = "net";
        private String NET_DEFAULT = "net.usage.average";
        private String DISK = "disk";
        private String DISK_DEFAULT = "disk.usage.average";

        /// <summary>
        /// These are the further group prefixes that getCountersMap sorts counters under. A name
        /// that starts with none of the nine prefixes is dropped.
        /// </summary>
        private String CLUSTER_SERVICES = "clusterServices";
        private String MANAGEMENT_AGENT = "managementAgent";
        private String RESOURCE_SCHEDULER = "rescpu";
        private String SYSTEM = "system";
        private String VM_OPERATIONS = "vmop";

        /// <summary>
        /// Counters requested for the host on every pass. printPerfEntityMetricBase maps each of
        /// these six names onto a VMData field, so a name added here without a matching branch
        /// there is queried but never stored.
        /// </summary>
        private String[] hostVariables = {"cpu.usage.average", "mem.usage.average" ,"disk.read.average" , "disk.write.average" , "net.received.average" , "net.transmitted.average"};
        /// <summary>
        /// The VM subset has no disk counters, so the polling never sets DiskRead and DiskWrite in
        /// a VM's VMData.
        /// </summary>
        private String[] vmVariables = { "cpu.usage.average", "mem.usage.average", "net.received.average", "net.transmitted.average" };


        /// <summary>
        /// With 443, loadData leaves the port out of the URL; any other value is written after the
        /// host name.
        /// </summary>
        public int port = 443;
        public WorkerThread()
        {
        }

        public bool TrustAllCertificateCallback(object sender, X509Certificate cert, X509Chain chain, SslPolicyErrors errors)
        {
            // Every host certificate is trusted, so hosts with their usual self-signed
            // certificate connect.
            return true;
        }

        /// <summary>
        /// Builds the Folder traversal used for VirtualMachine queries. From a Folder it follows
        /// childEntity and recurses through a named reference; from a Datacenter it follows
        /// vmFolder back into the same folder spec. Only objects whose type matches the filter's
        /// PropertySpec are reported; folders and datacenters are only walked through.
        /// </summary>
        public TraversalSpec getVMTraversalSpec() 
        {
			//
			// Create a traversal spec that starts from the 'root' objects
			// and traverses the inventory tree to get to the Datacenters.
			//
			// Build the traversal specs top-down
			//
			// Create a TraversalSpec that starts from the 'root' objects
			// and traverses the inventory tree to get to the 
			// Datacenters, find Folders, Traverse 
			//
			TraversalSpec vmFolderTraversalSpec = 
                new TraversalSpec();
			//
			// Node: Datacenter
			//
			vmFolderTraversalSpec.name = "DataCenterToVMFolder";
			vmFolderTraversalSpec.type = "Datacenter";				// Type of the managed object
			// vmFolder as the next property
			// to continue the traversal
			vmFolderTraversalSpec.path = "vmFolder";
			vmFolderTraversalSpec.skip = false;	// We don't skip this object during traversal

			// A SelectionSpec that holds only a name points at the TraversalSpec of the same name,
			// here folderTS below. This is how the folder recursion is expressed without the spec
			// holding itself as an object.
			SelectionSpec visitFolderTS = 
                new SelectionSpec();
			visitFolderTS.name =
                "VisitFolders"; // The same 

			SelectionSpec[] vmFoldersSpec = 
                                        { visitFolderTS };
			//
			// Attach a child TraversalSpec - the Datacenter's VM Folder
			// to children to the Datacenter Node so as to traverse in
			// a nested manner.Note that we are reusing the visitFolderTS
			// spec for Datacenter's -> Folder[VM] traversal. Thus the
			// traversal name shouldn't be 'visitFolders' but should be
			// named something that matches this use - 'DcToVmFolder'
			//
			vmFolderTraversalSpec.selectSet = vmFoldersSpec;	// Can have additional child
					// selectSets to be traversed
			//
			// Node: Folder 
			//
			// This is for the Folder managed object
            TraversalSpec folderTS = 
                new TraversalSpec();

			// Must match visitFolderTS.name exactly, character for character; otherwise the named
			// references do not find this spec and the recursion does not happen.
			folderTS.name = "VisitFolders";
			folderTS.type = "Folder";
			// childEntity || vmFolder as the next
			// property to traverse to.
			// Note that this selectSet is meant for
			// Folder -> Children traversal only.
			folderTS.path = "childEntity";
			folderTS.skip = false;

			// From a folder the walk can go into nested folders, or into a datacenter's vmFolder
			// through vmFolderTraversalSpec, whose own selectSet leads back here.
			SelectionSpec[] vmFolderChildrenSpecs = 
                { visitFolderTS, vmFolderTraversalSpec };

			//
			// selectSet can be nested with additional traversals
			//
			folderTS.selectSet = vmFolderChildrenSpecs;

            // The folder spec is returned as the entry point because the traversal starts at the
            // root folder, which is a Folder.
            return folderTS;
        }

        /// <summary>
        /// Runs only while PROP_COLLECTOR is unset. If SERVICE_CONTENT is null, the exception is
        /// swallowed and the field stays null, and the failure shows later at the first
        /// RetrieveProperties call.
        /// </summary>
        private void initPropertyCollector()
        {
            if (PROP_COLLECTOR == null)
            {
                try
                {
                    // Retrieve the Property Collector
                    PROP_COLLECTOR =
                    SERVICE_CONTENT.propertyCollector;
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Same pattern as initPropertyCollector: the field is set once, failures are swallowed and
        /// the field is left null.
        /// </summary>
        private void initRootFolder()
        {
            if (ROOT_FOLDER == null)
            {
                try
                {
                    // Retrieve the Root Folder
                    ROOT_FOLDER = SERVICE_CONTENT.rootFolder;
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Retrieves name, power state and maximum CPU and memory usage for each VM under the root
        /// folder in one RetrieveProperties call, and gathers them into locals per object. Any
        /// exception, including a VM that returned no power state, is shown in a message box.
        /// </summary>
        public void getVMInfo()
        {
            try
            {
                TraversalSpec vmFolderTraversalSpec = getVMTraversalSpec();

                // Now, create a Property Spec that tells what all properties
                // needs to be retrieved for the 'VirtualMachine' managed objects

                // Building the property specs
                PropertySpec PROPERTY_SPEC = 
                    new PropertySpec();

                // With all set to false, only the paths listed in pathSet are returned for each
                // object.
                PROPERTY_SPEC.all = false;
                PROPERTY_SPEC.pathSet =
                                        new String[]
                                        {
                                            "name", 
                                            "runtime.powerState",
                                            "runtime.maxCpuUsage",
                                            "runtime.maxMemoryUsage"
                                        };

                PROPERTY_SPEC.type = "VirtualMachine";

                PropertySpec[] propertySpecs = 
                                    new PropertySpec[] 
                                    { PROPERTY_SPEC };

                // Building an Object Spec based on the Traversal Spec build in
                // the previous step.This construct also defines the Managed
                // Object from where the Traversal should begin. In this
                // example, the Traversal will start from the rootFolder and tr-
                // averse down the children entities for VirtualMachines.
                //
                // Note the  use of the vmFolderTraversalSpec TraverseSpec
                //
                ObjectSpec objectSpec = new ObjectSpec();
                objectSpec.obj = ROOT_FOLDER;
                // Skip keeps the root folder itself out of the results; the traversal still starts
                // from it.
                objectSpec.skip = true;
                objectSpec.selectSet = new SelectionSpec[] { vmFolderTraversalSpec };

                ObjectSpec[] objectSpecs = 
                                    new ObjectSpec[] 
                                    {
                                        objectSpec
                                    };

                // Create a PropertyFilterSpec 
                PropertyFilterSpec PROP_FILTER_SPEC = new PropertyFilterSpec();
                PROP_FILTER_SPEC.propSet = propertySpecs;
                PROP_FILTER_SPEC.objectSet = objectSpecs;

                // Store the PropertyFilterSpec in an array
                PropertyFilterSpec[] FILTER_SPECS = 
                                    new PropertyFilterSpec[] { PROP_FILTER_SPEC };

                // One call returns an ObjectContent per matching VM, each with the requested
                // properties as name/value pairs. The result can be null when nothing matches,
                // hence the check below.
                ObjectContent[] OBJECT_CONTENTS =
                 VIM_SERVICE.RetrieveProperties(
                     PROP_COLLECTOR, FILTER_SPECS);

                if (OBJECT_CONTENTS != null)
                {
                    for (int i = 0; i < OBJECT_CONTENTS.Length; i++)
                    {
                        DynamicProperty[] dynamicProperties =
                            OBJECT_CONTENTS[i].propSet;
                        String name = null;
                        String powerState = null;
                        String maxCpuUsage = null;
                        String maxMemoryUsage = null;
                        if (dynamicProperties != null)
                        {
                            for (int j = 0, size = dynamicProperties.Length; j < size; j++)
                            {
                                DynamicProperty dp = dynamicProperties[j];
                                String propName = dp.name.ToString();
                                // Values are turned into text, so an enum such as the power state
                                // is compared by its name, for example "poweredOn".
                                String propValue = dp.val.ToString();
                                if (propName.Equals("name"))
                                {
                                    name = propValue;
                                }
                                else if (propName.Equals("runtime.powerState"))
                                {
                                    powerState = propValue;
                                }
                                else if (propName.Equals("runtime.maxCpuUsage"))
                                {
                                    maxCpuUsage = propValue;
                                }
                                else if (propName.Equals("runtime.maxMemoryUsage"))
                                {
                                    maxMemoryUsage = propValue;
                                }
                            }
                            String str = "CPU Usage = "+maxCpuUsage+" Memory Usage = "+maxMemoryUsage;
                            if (powerState.Equals("poweredOn"))
                            {
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        
        /// <summary>
        /// The order is required. The service instance reference must exist before the service
        /// content is fetched, the service needs its URL and cookie container first, and login must
        /// precede the catalog query in initPerfCounters. Most steps swallow their own errors, so a
        /// false result usually comes from connect: with no service content, reading sessionManager
        /// throws and is reported here.
        /// </summary>
        private Boolean initAll()
        {
            try
            {
                initDefaultPerfCounters();
                updateStatus("Initializing connection parameters . . . ");

                // This is a process-wide setting. It accepts every server certificate.
                ServicePointManager.ServerCertificateValidationCallback = 
                    new RemoteCertificateValidationCallback(TrustAllCertificateCallback);

                initSIMORef();

                // VIM_HOST is the full SDK URL that loadData built from the host name and port.
                initVimPort(VIM_HOST);

                initServiceContent();

                updateStatus("Connnecting to host . . . " + VIM_HOST);
                connect(USER_NAME, PASSWORD);
                updateStatus("Connnection successful . . .");

                initPropertyCollector();

                initRootFolder();

                initPerfMgr();

                // The catalog query comes last because it needs the logged-in session, the
                // property collector and the performance manager.
                initPerfCounters();
            }
            catch (Exception e)
            {
                // Reports hostName, the public field, rather than VIM_HOST, so the URL built by
                // loadData is not shown in the message.
                updateStatus("Connection failed:: " + hostName + " :: "+ e.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Logs in through the session manager with no locale. The session cookie that the server
        /// returns is kept in VIM_SERVICE's cookie container.
        /// </summary>
        private void connect(String uname, String pword)
        {
            VIM_SERVICE.Login(SERVICE_CONTENT.sessionManager, uname, pword, null);
        }

        /// <summary>
        /// Always replaces VIM_SERVICE with a new client, so any earlier session is no longer used.
        /// A malformed URL is swallowed here and surfaces as a failure of the first remote call.
        /// </summary>
        private void initVimPort(String url)
        {
            VIM_SERVICE = new VimService();

            try
            {
                VIM_SERVICE.Url = url;
                // Without a cookie container, the client would not resend the session cookie, and
                // each call after Login would run outside the session.
                VIM_SERVICE.CookieContainer = new CookieContainer();
            }
            catch (UriFormatException)
            {
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Fetched only while unset. On failure SERVICE_CONTENT stays null, and connect then fails
        /// when it reads sessionManager.
        /// </summary>
        private void initServiceContent()
        {
            if (SERVICE_CONTENT == null)
            {
                try
                {
                    SERVICE_CONTENT = VIM_SERVICE.RetrieveServiceContent(SIMO_REF);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Type and value are both "ServiceInstance", the fixed reference from which the service
        /// content is retrieved.
        /// </summary>
        private void initSIMORef()
        {
            SIMO_REF.type = STR_SERVICE_INSTANCE;
            SIMO_REF.Value = STR_SERVICE_INSTANCE;
        }

        /// <summary>
        /// Turns a list of wanted names into counterId-to-name pairs for one entity. For
        /// hostVariables, a name missing from the catalog is skipped; if pmArr lists only the keys
        /// of "cpu.usage.average" and "mem.usage.average", just those two pairs remain. When pmArr
        /// is null, the availability check is skipped and every catalogued name is kept. The result
        /// is a Hashtable, so key order is unspecified.
        /// </summary>
        public Hashtable getAvailableCounters(PerfMetricId[] pmArr, ArrayList varArray)
        {
            Hashtable hash = new Hashtable();
            for (int i = 0, size = varArray.Count; i < size; i++)
            {
                String varName = varArray[i].ToString();
                // A name the host did not list, or a counter that the entity does not offer for
                // the interval in pmArr, gets no query spec.
                if (!counters.ContainsKey(varName))
                {
                    continue;
                }
                
                    int counterId = (int)counters[varName];
                    // The lambda compares only counterId; the instance field of the ids in pmArr
                    // is not considered.
                    if (pmArr != null && !Array.Exists(pmArr, pm => pm.counterId == counterId))
                    {
                        continue;
                    }
                    // Keeps Add from throwing when the same name appears twice in varArray; the
                    // first occurrence wins.
                    if (!hash.ContainsKey(counterId))
                    {
                        hash.Add(counterId, varName);
                    }
                
            }
            return hash;
        }
       
		//
		// Creates a TraversalSpec for traversing from DataCenter to its HostSystems
		//
        public TraversalSpec getHostSystemTraversalSpec()
        {
			//
			// Create a TraversalSpec that starts from the 'root' objects
			// and traverses the inventory tree to get to the 
			// Datacenters, find Folders, Traverse 
			//
			TraversalSpec hostSystemTraversalSpec = 
                new TraversalSpec();
			//
			// Node: HostSystem_To_Parent
			//
			hostSystemTraversalSpec.name = "computeResourceToHostSystem";
			hostSystemTraversalSpec.type = "ComputeResource";				// Type of the managed object
			// host as the next property
			// to continue the traversal
			hostSystemTraversalSpec.path = "host";
			hostSystemTraversalSpec.skip = false;	// We don't skip this object during traversal

			// Refers by name to folderTS below. Reaching hosts leads nowhere further, because a
			// TraversalSpec only applies to objects of its own type and a HostSystem is not a
			// Folder.
			SelectionSpec visitFolderTS = 
                new SelectionSpec();
			visitFolderTS.name =
                "VisitFolders"; // The same as declared for hostFolderTraversalSpec 

			SelectionSpec[] hostSpec = 
                                        { visitFolderTS };

			hostSystemTraversalSpec.selectSet = hostSpec;

			//
			// Node: Datacenter_To_HostFolder
			//
			TraversalSpec dcToHFTraversalSpec = 
                new TraversalSpec();

			// Leads from a Datacenter to its hostFolder. It reuses hostSpec, so from the host
			// folder the walk continues through VisitFolders into its children.
			dcToHFTraversalSpec.name = "DataCenterToHostFolder";
			dcToHFTraversalSpec.type = "Datacenter";
			// hostFolder as the next
			// property to traverse to.
			dcToHFTraversalSpec.path = "hostFolder";
			dcToHFTraversalSpec.skip = false;

			dcToHFTraversalSpec.selectSet = hostSpec;

			//
			// Node: Folder_To_Parent
			//
			// This is for the Folder managed object
            TraversalSpec folderTS = 
                new TraversalSpec();

			// Entry point of the host traversal from the root folder. From a folder the walk can
			// recurse into subfolders, enter a datacenter's hostFolder, or go from a
			// ComputeResource to its host list; the HostSystem PropertySpec reports the HostSystem
			// objects found there.
			folderTS.name = "VisitFolders";
			folderTS.type = "Folder";
			// childEntity as the next
			// property to traverse to.
			// Note that this selectSet is meant for
			// Folder -> Children traversal only.
			folderTS.path = "childEntity";
			folderTS.skip = false;

			// All three specs are listed here, so each is reachable from any folder, and the
			// nesting depth is unbounded.
			SelectionSpec[] hostFolderChildrenSpecs = 
                { visitFolderTS, dcToHFTraversalSpec, hostSystemTraversalSpec};

			//
			// selectSet can be nested with additional traversals
			//
			folderTS.selectSet = hostFolderChildrenSpecs;

            return folderTS;
        }

        /// <summary>
        /// Sends a host filter and a VM filter in one RetrieveProperties call and sorts the mixed
        /// results by managed object type. A host fills DnsName, product name, version and
        /// HostSystem, and gets a fresh ServerData; with more than one host, the last one processed
        /// wins. Each VM becomes a VMData appended to vmList. An exception prints the stack trace,
        /// and vmhd is returned with whatever was filled so far.
        /// </summary>
        public VMProgressBar.VMHostDetails getHostAndVMNames(VMProgressBar.VMHostDetails vmhd)
        {
            try
            {
                TraversalSpec hostFolderTraversalSpec = getHostSystemTraversalSpec();

                // Building the property specs
                // Now, create a Property Spec that tells what all properties
                // needs to be retrieved for the 'HostSystem' managed objects
                PropertySpec PROPERTY_SPEC = new PropertySpec();

                PROPERTY_SPEC.all = false;
                PROPERTY_SPEC.pathSet =
                                        new String[]
                                        {
                                            "name", 
                                            "config.product.name",
                                            "config.product.version"
                                        };

                PROPERTY_SPEC.type = "HostSystem";

                PropertySpec[] propertySpecs = 
                                    new PropertySpec[] 
                                    { PROPERTY_SPEC };

                // Building an Object Spec based on the Traversal Spec build in
                // the previous step.This construct also defines the Managed
                // Object from where the Traversal should begin. In this
                // example, the Traversal will start from the rootFolder and tr-
                // averse down the children entities for HostSystems.
                //
                // Note the  use of the hostFolderTraversalSpec TraverseSpec
                //
                ObjectSpec OBJECT_SPEC = new ObjectSpec();
                OBJECT_SPEC.obj = ROOT_FOLDER;
                OBJECT_SPEC.skip = true;
                OBJECT_SPEC.selectSet = new SelectionSpec[] { 
                                        hostFolderTraversalSpec
                                        };

                ObjectSpec[] objectSpecs = 
                                    new ObjectSpec[] 
                                    {
                                        OBJECT_SPEC
                                    };

                // Create a PropertyFilterSpec 
                PropertyFilterSpec PROP_FILTER_SPEC = new PropertyFilterSpec();
                PROP_FILTER_SPEC.propSet = propertySpecs;
                PROP_FILTER_SPEC.objectSet = objectSpecs;

                TraversalSpec vmFolderTraversalSpec = getVMTraversalSpec();

                // Building the property specs
                // Now, create a Property Spec that tells what all properties
                // needs to be retrieved for the 'VirtualMachine' managed objects
                PropertySpec PROPERTY_SPEC_VM = new PropertySpec();

                PROPERTY_SPEC_VM.all = false;
                PROPERTY_SPEC_VM.pathSet =
                                        new String[]
                                        {
                                            "name", 
                                            "runtime.powerState",
                                            "summary.config.guestFullName"
                                        };

                PROPERTY_SPEC_VM.type = "VirtualMachine";

                PropertySpec[] propertySpecsVM = 
                                    new PropertySpec[] 
                                    { PROPERTY_SPEC_VM };

                // Building an Object Spec based on the Traversal Spec build in
                // the previous step.This construct also defines the Managed
                // Object from where the Traversal should begin. In this
                // example, the Traversal will start from the rootFolder and tr-
                // averse down the children entities for VirtualMachines.
                //
                // Note the  use of the vmFolderTraversalSpec TraverseSpec
                //
                ObjectSpec OBJECT_SPEC_VM = new ObjectSpec();
                OBJECT_SPEC_VM.obj = ROOT_FOLDER;
                OBJECT_SPEC_VM.skip = true;
                OBJECT_SPEC_VM.selectSet = new SelectionSpec[] { 
                                        vmFolderTraversalSpec
                                        };

                ObjectSpec[] objectSpecsVM = 
                                    new ObjectSpec[] 
                                    {
                                        OBJECT_SPEC_VM
                                    };

                // Create a PropertyFilterSpec 
                PropertyFilterSpec PROP_FILTER_SPEC_VM = new PropertyFilterSpec();
                PROP_FILTER_SPEC_VM.propSet = propertySpecsVM;
                PROP_FILTER_SPEC_VM.objectSet = objectSpecsVM;


                // Store the PropertyFilterSpec in an array
                PropertyFilterSpec[] FILTER_SPECS = 
                                    new PropertyFilterSpec[] { 
                                            PROP_FILTER_SPEC,
                                            PROP_FILTER_SPEC_VM
                                    };
                
                // results will be stored in an Object Content object
                //
                // To retrieve the results call RetrieveProperties method 
                // exposed by SDK by passing the Property Collector and the 
                // PropertyFilterSpec object as in-parameters
                //
                ObjectContent[] OBJECT_CONTENTS =
                 VIM_SERVICE.RetrieveProperties(
                     PROP_COLLECTOR, FILTER_SPECS);

                if (OBJECT_CONTENTS != null)
                {
                    for (int i = 0; i < OBJECT_CONTENTS.Length; i++)
                    {
                        ManagedObjectReference mor = OBJECT_CONTENTS[i].obj;
                        DynamicProperty[] dynamicProperties =
                            OBJECT_CONTENTS[i].propSet;

                        // Results from the two filters arrive in one array in no stated order, so
                        // the type of each object decides how it is read.
                        if (mor.type.Equals("HostSystem"))
                        {
                            if (dynamicProperties != null)
                            {
                                for (int j = 0; j < dynamicProperties.Length; j++)
                                {
                                    if (dynamicProperties[j].name.Equals("name"))
                                    {
                                        vmhd.DnsName = dynamicProperties[j].val.ToString();
                                    }
                                    else if (dynamicProperties[j].name.Equals("config.product.name"))
                                    {
                                        vmhd.VMServerName = dynamicProperties[j].val.ToString();
                                    }
                                    else if (dynamicProperties[j].name.Equals("config.product.version"))
                                    {
                                        vmhd.VMServerVersion = dynamicProperties[j].val.ToString();
                                    }


                                }
                            }
                            // loadData polls host counters against this host reference; without
                            // it, the first host query gets a null entity.
                            vmhd.HostSystem = mor;
                            vmhd.ServerData = new VMData();
                            // Host metrics go into ServerData, which is named after the address
                            // the user connected to rather than the reported DNS name, and is
                            // marked powered on.
                            vmhd.ServerData.name = vmhd.HostName;
                            vmhd.ServerData.PowerOn = true;

                        }
                        else if (mor.type.Equals("VirtualMachine"))
                        {
                            VMData vmd = new VMData();
                            vmd.VirtualMachine = mor;
                            if (dynamicProperties != null)
                            {
                                for (int j = 0; j < dynamicProperties.Length; j++)
                                {
                                    if (dynamicProperties[j].name.Equals("name"))
                                    {
                                        vmd.name = dynamicProperties[j].val.ToString();
                                    }
                                    else if (dynamicProperties[j].name.Equals("runtime.powerState"))
                                    {
                                        // Only the exact text "poweredOn" counts. Suspended or
                                        // powered-off VMs are marked off, and loadData skips them
                                        // when polling.
                                        if (dynamicProperties[j].val.ToString().Equals("poweredOn"))
                                            vmd.PowerOn = true;
                                        else
                                            vmd.PowerOn = false;
                                    }
                                    else if (dynamicProperties[j].name.Equals("summary.config.guestFullName"))
                                    {
                                        vmd.GuestOSName = dynamicProperties[j].val.ToString();
                                    }


                                }
                            }
                            vmhd.vmList.Add(vmd);
                        }


                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.StackTrace);
            }
            return vmhd;
        }

        /// <summary>
        /// Only clears the flag. It does not interrupt a sleeping loadData, which exits after its
        /// current sleep and then logs out.
        /// </summary>
        public void stopExecution()
        {
            runFlag = false;
        }

        public void printVMHostDetails(VMHostDetails vmhd)
        {

            
            for (int i = 0, size = vmhd.vmList.Count; i < size; i++)
            {
                VMData vmd = (VMData)vmhd.vmList[i];
            }
            
        }
        /// <summary>
        /// Must be called before loadData, which copies these values into the connection fields; a
        /// p of 443 gives a URL without a port.
        /// </summary>
        public void setHostDetails(String hn, int p, String un, String pw)
        {
            hostName = hn;
            port = p;
            userName = un;
            passwd = pw;
        }

        /// <summary>
        /// Blocks the calling thread for the whole session: it connects, polls once, raises
        /// dataRetrieved, then loops until runFlag is cleared. If initAll fails, it returns at once
        /// without raising any data event.
        /// </summary>
        public void loadData()
        {
            showConGUI(GeneralUtil.getHostName());
            if (port == 443)
            {
                VIM_HOST = "https://" + hostName + "/sdk";
            }
            else
            {
                VIM_HOST = "https://" + hostName + ":" + port + "/sdk";
            }
            USER_NAME = userName;
            PASSWORD = passwd;

            if (!initAll())
            {
                return;
            }
            
            VMHostDetails vmhd = new VMHostDetails();
            vmhd.HostName = hostName;
            vmhd.UserName = userName;
            vmhd.Password = passwd;
            // getHostAndVMNames fills and returns the same object. After a failed discovery,
            // HostSystem stays unset and vmList may be empty or partial.
            vmhd = getHostAndVMNames(vmhd);
            ArrayList hostVarList = new ArrayList();
            ArrayList vmVarList = new ArrayList();
            for (int i=0,size=hostVariables.Length;i<size;i++)
            {
                hostVarList.Add(hostVariables[i]);
            }
            for (int i = 0, size = vmVariables.Length; i < size; i++)
            {
                vmVarList.Add(vmVariables[i]);
            }

            Boolean isCSV = false;
            // This is the 20-second real-time interval; getPerfQuerySpec also keys its
            // single-sample rule on 20.
            int intervalId = 20;
            ManagedObjectReference entityMor = vmhd.HostSystem;
            // Can be null if the availability query fails; getAvailableCounters then keeps every
            // catalogued name without checking.
            PerfMetricId[] pmArr = getAvailablePerfMetricIds(entityMor, intervalId);
            Hashtable availCounterHash = getAvailableCounters(pmArr, hostVarList);
            ArrayList keysList = new ArrayList(availCounterHash.Keys);
            // One spec per available counter. getPerfQuerySpec can return null, and that null then
            // sits in this array as sent to QueryPerf.
            PerfQuerySpec[] pqsArr = new PerfQuerySpec[keysList.Count];
            int j = 0;
            foreach (int keyValue in keysList)
            {
                String perfCounterName = availCounterHash[keyValue].ToString();
                PerfQuerySpec pqs = getPerfQuerySpec(entityMor, perfCounterName, intervalId, pmArr);
                pqsArr[j]=pqs;
                j++;
            }
            // Host counters are written into vmhd.ServerData, not into a VM entry.
            getPerfStats(pqsArr, isCSV,vmhd.ServerData);
            
            
            for (int i = 0, size = vmhd.vmList.Count; i < size; i++)
            {
                
                VMData vmData = (VMData)vmhd.vmList[i];
                // Powered-off VMs get no query, so their VMData fields keep whatever they held.
                if (vmData.PowerOn)
                {
                    entityMor = vmData.VirtualMachine;
                    pmArr = getAvailablePerfMetricIds(entityMor, intervalId);
                    // Cached here because the refresh loop reads the metric ids back by VM name
                    // instead of querying availability again.
                    perfMetricHash.Add(vmData.name, pmArr);
                    availCounterHash = getAvailableCounters(pmArr, vmVarList);
                    keysList = new ArrayList(availCounterHash.Keys);
                    pqsArr = new PerfQuerySpec[keysList.Count];
                    j = 0;
                    foreach (int keyValue in keysList)
                    {
                        String perfCounterName = availCounterHash[keyValue].ToString();
                        PerfQuerySpec pqs = getPerfQuerySpec(entityMor, perfCounterName, intervalId, pmArr);
                        pqsArr[j] = pqs;
                        j++;
                    }
                    getPerfStats(pqsArr, isCSV,vmData);
            }
            }
            dataRetrieved(vmhd);
            while (runFlag)
            {
                try
                {
                    // The refresh setting is in minutes and is read anew every cycle; for example,
                    // 5 gives 5 × 60000 = 300000 ms. An interrupt ends the sleep early and is
                    // ignored.
                    Thread.Sleep(ServerSettings.getInstance().getRefreshInterval() * 60000);
                }
                catch (ThreadInterruptedException)
                {
                }
                // Checked again after waking, so a stop requested during the sleep skips the
                // refresh.
                if (!runFlag)
                    break;

                // The host's available ids are queried again each cycle, while VMs use their
                // cached arrays. The VM list and power states are not re-read, so a VM powered on
                // after the first pass is not polled.
                entityMor = vmhd.HostSystem;
                pmArr = getAvailablePerfMetricIds(entityMor, intervalId);
                availCounterHash = getAvailableCounters(pmArr, hostVarList);
                keysList = new ArrayList(availCounterHash.Keys);
                pqsArr = new PerfQuerySpec[keysList.Count];
                j = 0;
                foreach (int keyValue in keysList)
                {
                    String perfCounterName = availCounterHash[keyValue].ToString();
                    PerfQuerySpec pqs = getPerfQuerySpec(entityMor, perfCounterName, intervalId, pmArr);
                    pqsArr[j] = pqs;
                    j++;
                }
                getPerfStats(pqsArr, isCSV,vmhd.ServerData);
                

                for (int i = 0, size = vmhd.vmList.Count; i < size; i++)
                {

                    VMData vmData = (VMData)vmhd.vmList[i];
                    if (vmData.PowerOn)
                    {
                        entityMor = vmData.VirtualMachine;
                        // The lookup by name finds an entry for every VM reached here, since the
                        // first pass cached every VM marked powered on and PowerOn is not changed
                        // afterwards.
                        pmArr = (PerfMetricId[])perfMetricHash[vmData.name];
                        availCounterHash = getAvailableCounters(pmArr, vmVarList);
                        keysList = new ArrayList(availCounterHash.Keys);
                        pqsArr = new PerfQuerySpec[keysList.Count];
                        j = 0;
                        foreach (int keyValue in keysList)
                        {
                            String perfCounterName = availCounterHash[keyValue].ToString();
                            PerfQuerySpec pqs = getPerfQuerySpec(entityMor, perfCounterName, intervalId, pmArr);
                            pqsArr[j] = pqs;
                            j++;
                        }
                        getPerfStats(pqsArr, isCSV, vmData);
                    }
                }
                
                // Raised after every cycle, including when every query failed silently and the
                // values are unchanged.
                dataRefreshed(vmhd);
            }
            // Reached only when the loop ends through runFlag; an exception escaping the loop
            // leaves the method without logging out.
            VIM_SERVICE.Logout(SERVICE_CONTENT.sessionManager);
        }

        

        /// <summary>
        /// Same set-once pattern: the perf manager reference comes from the service content and
        /// stays null if that fails.
        /// </summary>
        private void initPerfMgr()
        {
            if (PERF_MGR == null)
            {
                try
                {
                    // Retrieve the Performance Manager
                    PERF_MGR =
                    SERVICE_CONTENT.perfManager;
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Sorts counter names into lists keyed by their group prefix. Each name is trimmed, and a
        /// dotless bare group name is expanded first. For example, {"cpu", " mem.active.average",
        /// "net"} gives cpu → [cpu.usage.average], mem → [mem.active.average] and net →
        /// [net.usage.average]. An empty array ends the process through Environment.Exit(0).
        /// </summary>
        private Hashtable getCountersMap(String[] perfCountersArr)
        {
            Hashtable hash = null;
            int size = perfCountersArr.Length;

            if (size == 0)
            {
                Environment.Exit(0);
            }
            else
            {
                hash = new Hashtable();
                for (int i = 0; i < size; i++)
                {
                    String perfCounter = perfCountersArr[i].Trim();
                    // A dotless name that is not one of the four groups stays as it is. It is then
                    // sorted only if it starts with one of the other prefixes.
                    if (!perfCounter.Contains(DOT))
                    {
                        if (perfCounter.Equals(CPU))
                        {
                            perfCounter = CPU_DEFAULT;
                        }
                        else if (perfCounter.Equals(MEM))
                        {
                            perfCounter = MEM_DEFAULT;
                        }
                        else if (perfCounter.Equals(NET))
                        {
                            perfCounter = NET_DEFAULT;
                        }
                        else if (perfCounter.Equals(DISK))
                        {
                            perfCounter = DISK_DEFAULT;
                        }

                    }

                    // Prefixes are tested in this order and the first match wins, so a name lands
                    // in exactly one list; a name matching no prefix is dropped.
                    if (perfCounter.StartsWith(CPU))
                    {
                        if (hash.ContainsKey(CPU))
                        {
                            ArrayList cpuList = (ArrayList)hash[CPU];
                            cpuList.Add(perfCounter);
                        }
                        else
                        {
                            ArrayList cpuList = new ArrayList();
                            cpuList.Add(perfCounter);
                            hash.Add(CPU, cpuList);
                        }
                    }
                    else if (perfCounter.StartsWith(MEM))
                    {
                        if (hash.ContainsKey(MEM))
                        {
                            ArrayList memList = (ArrayList)hash[MEM];
                            memList.Add(perfCounter);
                        }
                        else
                        {
                            ArrayList memList = new ArrayList();
                            memList.Add(perfCounter);
                            hash.Add(MEM, memList);
                        }
                    }
                    else if (perfCounter.StartsWith(NET))
                    {
                        if (hash.ContainsKey(NET))
                        {
                            ArrayList netList = (ArrayList)hash[NET];
                            netList.Add(perfCounter);
                        }
                        else
                        {
                            ArrayList netList = new ArrayList();
                            netList.Add(perfCounter);
                            hash.Add(NET, netList);
                        }
                    }
                    else if (perfCounter.StartsWith(DISK))
                    {
                        if (hash.ContainsKey(DISK))
                        {
                            ArrayList diskList = (ArrayList)hash[DISK];
                            diskList.Add(perfCounter);
                        }
                        else
                        {
                            ArrayList diskList = new ArrayList();
                            diskList.Add(perfCounter);
                            hash.Add(DISK, diskList);
                        }
                    }

                    else if (perfCounter.StartsWith(CLUSTER_SERVICES))
                    {
                        if (hash.ContainsKey(CLUSTER_SERVICES))
                        {
                            ArrayList cSList = (ArrayList)hash[CLUSTER_SERVICES];
                            cSList.Add(perfCounter);
                        }
                        else
                        {
                            ArrayList cSList = new ArrayList();
                            cSList.Add(perfCounter);
                            hash.Add(CLUSTER_SERVICES, cSList);
                        }
                    }
                    else if (perfCounter.StartsWith(MANAGEMENT_AGENT))
                    {
                        if (hash.ContainsKey(MANAGEMENT_AGENT))
                        {
                            ArrayList mAList = (ArrayList)hash[MANAGEMENT_AGENT];
                            mAList.Add(perfCounter);
                        }
                        else
                        {
                            ArrayList mAList = new ArrayList();
                            mAList.Add(perfCounter);
                            hash.Add(MANAGEMENT_AGENT, mAList);
                        }
                    }
                    else if (perfCounter.StartsWith(RESOURCE_SCHEDULER))
                    {
                        if (hash.ContainsKey(RESOURCE_SCHEDULER))
                        {
                            ArrayList rSList = (ArrayList)hash[RESOURCE_SCHEDULER];
                            rSList.Add(perfCounter);
                        }
                        else
                        {
                            ArrayList rSList = new ArrayList();
                            rSList.Add(perfCounter);
                            hash.Add(RESOURCE_SCHEDULER, rSList);
                        }
                    }
                    else if (perfCounter.StartsWith(SYSTEM))
                    {
                        if (hash.ContainsKey(SYSTEM))
                        {
                            ArrayList systemList = (ArrayList)hash[SYSTEM];
                            systemList.Add(perfCounter);
                        }
                        else
                        {
                            ArrayList systemList = new ArrayList();
                            systemList.Add(perfCounter);
                            hash.Add(SYSTEM, systemList);
                        }
                    }
                    else if (perfCounter.StartsWith(VM_OPERATIONS))
                    {
                        if (hash.ContainsKey(VM_OPERATIONS))
                        {
                            ArrayList vmOpList = (ArrayList)hash[VM_OPERATIONS];
                            vmOpList.Add(perfCounter);
                        }
                        else
                        {
                            ArrayList vmOpList = new ArrayList();
                            vmOpList.Add(perfCounter);
                            hash.Add(VM_OPERATIONS, vmOpList);
                        }
                    }
                }
            }
            return hash;
        }


        /// <summary>
        /// Reads each returned series, rebuilds its "group.name.rollup" name from counterInfoMap,
        /// and stores the integer average of its samples into the matching VMData field. The code
        /// casts to the non-CSV PerfEntityMetric form; any other form throws on the cast, and
        /// getPerfStats swallows the exception.
        /// </summary>
        private void printPerfEntityMetricBase(PerfEntityMetricBase pemb,
                                               Boolean isCSV, VMData vmData)
        {

            PerfMetricSeries[] series
                        = ((PerfEntityMetric)pemb).value;
            PerfSampleInfo[] sampleInfos
                        = ((PerfEntityMetric)pemb).sampleInfo;
            // With no sample info nothing is stored, so the previous values stay.
            if (sampleInfos == null || sampleInfos.Length == 0)
            {
            }
            else
            {
                foreach (PerfMetricSeries perfSeries in series)
                {
                    PerfCounterInfo counterInfo =
                        (PerfCounterInfo)counterInfoMap[perfSeries.id.counterId];
                    PerfMetricId perfMetricId = perfSeries.id;
                    // Built the same way as the keys in counters, so it can be compared directly
                    // with the names in hostVariables and vmVariables.
                    String statName = counterInfo.groupInfo.key
                                                    + "." + counterInfo.nameInfo.key
                                                    + "." + counterInfo.rollupType;
                    // Because getPerfQuerySpec asks for instance "*", per-instance series can come
                    // back. For names containing "usage", only the series with an empty instance
                    // is used. For other names, every series is assigned in turn and the last one
                    // processed stays.
                    if (statName.Contains("usage") && perfMetricId.instance.Length > 0)
                    {
                    }
                    else if (perfSeries is PerfMetricIntSeries)
                    {
                        PerfMetricIntSeries intSeries = (PerfMetricIntSeries)perfSeries;
                        long[] longs = intSeries.value;
                        long avg = 0;
                        for (int i = 0, size = longs.Length; i < size; i++)
                        {
                            avg += longs[i];
                        }
                        // Integer division truncates: samples 10 and 21 give 31 / 2 = 15. An empty
                        // value array divides by zero, and the catch in getPerfStats then drops
                        // the remaining entities.
                        avg = avg / longs.Length;
                        if (statName.Equals("cpu.usage.average"))
                        {
                            vmData.CPU = avg;
                        }
                        else if (statName.Equals("mem.usage.average"))
                        {
                            vmData.MEM = avg;
                        }
                        else if (statName.Equals("net.received.average"))
                        {
                            vmData.NetRx = avg;
                        }
                        else if (statName.Equals("net.transmitted.average"))
                        {
                            vmData.NetTx = avg;
                        }
                        else if (statName.Equals("disk.read.average"))
                        {
                            vmData.DiskRead = avg;
                        }
                        else if (statName.Equals("disk.write.average"))
                        {
                            vmData.DiskWrite = avg;
                        }

                    }
                }
            }

        }

        /// <summary>
        /// Sends all specs in one QueryPerf call and applies each returned entity to vmData, so the
        /// specs passed must all concern that one entity. Any exception is swallowed and null is
        /// returned, leaving vmData's previous values in place.
        /// </summary>
        public PerfEntityMetricBase[] getPerfStats(PerfQuerySpec[] pqsArr, Boolean isCSV, VMData vmData)
        {
            PerfEntityMetricBase[] retval = null;
            try
            {
                //
                // Invoke existing web service to get performance statistics 
                //
                retval = VIM_SERVICE.QueryPerf(PERF_MGR, pqsArr);
                if (retval != null)
                {
                    foreach (PerfEntityMetricBase pembs in retval)
                    {
                        printPerfEntityMetricBase(pembs, isCSV, vmData);
                    }
                }
            }
            catch (Exception)
            {
            }
            return retval;
        }

        /// <summary>
        /// Queries the provider summary for an entity and hands it to printPerfProviderSummary; any
        /// error gives null.
        /// </summary>
        public PerfProviderSummary getPerfProviderSummary(ManagedObjectReference mor)
        {
            PerfProviderSummary retVal = null;
            try
            {
                // invoke existing sdk to get information about the performance counter 
                // of an entity.
                retVal = VIM_SERVICE.QueryPerfProviderSummary(PERF_MGR, mor);
                printPerfProviderSummary(retVal);
            }
            catch (Exception)
            {
            }
            return retVal;
        }

        /// <summary>
        /// Waits for a character on standard input before getPerfQuerySpec ends the process.
        /// </summary>
        private void pause()
        {
            Console.WriteLine("Press any key to exit");
            Console.Read();
        }

        /// <summary>
        /// Builds a query for one counter of one entity over the last 20 minutes of server time,
        /// asking for a single sample. An unknown counter name ends the whole process with exit
        /// code 1. If pmArr is given and lacks the counter, null is returned. The matching
        /// PerfMetricId from pmArr is reused with its instance set to "*". That edits the array
        /// element itself, and for VMs that array is the one cached in perfMetricHash.
        /// </summary>
        private PerfQuerySpec getPerfQuerySpec(ManagedObjectReference entityMor,
                                                String perfCounter, int intervalId, PerfMetricId[] pmArr)
        {
            PerfQuerySpec retval = null;
            try
            {
                int counterId = 0;
                if (counters.ContainsKey(perfCounter))
                {
                    counterId = (int)counters[perfCounter];
                }
                else
                {
                    pause();
                    Environment.Exit(1);
                }

                PerfMetricId perfMetricId = null;

                if (pmArr != null)
                {
                    Boolean isHit = false;
                    foreach (PerfMetricId pm in pmArr)
                    {
                        // Matched by counterId only; the first id in pmArr with that key is the
                        // one used.
                        if (pm.counterId == counterId)
                        {
                            isHit = true;
                            pm.instance = "*";
                            perfMetricId = pm;
                            break;
                        }
                    }
                    if (!isHit)
                    {
                        return null;
                    }
                }


                // The window is taken from the server clock, so a skewed local clock does not
                // shift it.
                DateTime dt = (VIM_SERVICE.CurrentTime(SIMO_REF)).ToLocalTime();
                double retrievalInterval = 20.0;
                DateTime backTime = dt.AddMinutes(-retrievalInterval);


                retval =
                    new PerfQuerySpec();
                retval.intervalId = intervalId;		// The 20s interval is the only
                // that is available by default

                retval.entity = entityMor;
                // One sample means only the latest value in the window; the branch below sets the
                // same value.
                retval.maxSample = 1;

                // The SOAP serializer sends optional value-type fields only when their Specified
                // flag is true. Without these flags, the times, sample limit and interval would
                // not reach the server.
                retval.startTimeSpecified = true;
                retval.endTimeSpecified = true;
                retval.maxSampleSpecified = true;
                retval.intervalIdSpecified = true;

                if (intervalId == 20)
                {
                    retval.maxSample = 1;
                }

                retval.startTime = backTime;
                retval.endTime = dt;		// Provides duration for the 20s
                // statistics retrieval 

                // Provide the performance counter name here
                // hint: the performance counter was mapped to the counterId
                // and added to "counters" hashtable
                retval.metricId = new PerfMetricId[] { perfMetricId };
            }
            catch (Exception)
            {
            }
            return retval;
        }

        /// <summary>
        /// Reads the perfCounter property of the performance manager, which is the full counter
        /// catalog, and indexes every entry twice: by key in counterInfoMap and by
        /// "group.name.rollup" text in counters. For example, group "cpu", name "usage" and rollup
        /// average give "cpu.usage.average". Errors are swallowed, so the tables can be left empty
        /// or partly filled.
        /// </summary>
        private void initPerfCounters()
        {
            try
            {
                updateStatus("Retrieving details . . . ");
                PropertySpec PROPERTY_SPEC_PERF =
                        new PropertySpec();

                PROPERTY_SPEC_PERF.all = false;
                PROPERTY_SPEC_PERF.pathSet =
                new String[] { "perfCounter" };
                PROPERTY_SPEC_PERF.type = "PerformanceManager";

                PropertySpec[] propertySpecsPerf =
                                    new PropertySpec[]
                                    { PROPERTY_SPEC_PERF };
                ObjectSpec objectSpec = new ObjectSpec();
                // No selectSet is set, so only the performance manager itself is read, with no
                // traversal.
                objectSpec.obj = PERF_MGR;
                ObjectSpec[] objectSpecs =
                                    new ObjectSpec[]
                                    {
                                        objectSpec
                                    };

                // Create a PropertyFilterSpec 
                PropertyFilterSpec PROP_FILTER_SPEC = new PropertyFilterSpec();
                PROP_FILTER_SPEC.propSet = propertySpecsPerf;
                PROP_FILTER_SPEC.objectSet = objectSpecs;
                PropertyFilterSpec[] FILTER_SPECS =
                                    new PropertyFilterSpec[] { PROP_FILTER_SPEC };

                ObjectContent[] OBJECT_CONTENTS =
                 VIM_SERVICE.RetrieveProperties(
                     PROP_COLLECTOR, FILTER_SPECS);

                if (OBJECT_CONTENTS != null)
                {
                    foreach (ObjectContent oc in OBJECT_CONTENTS)
                    {
                        DynamicProperty[] dynamicProperties = oc.propSet;
                        if (dynamicProperties != null)
                        {
                            foreach (DynamicProperty dp in dynamicProperties)
                            {
                                // The only property requested is perfCounter, so each value is the
                                // counter array.
                                PerfCounterInfo[] perfCounterInfo =
                                    (PerfCounterInfo[])dp.val;
                                foreach (PerfCounterInfo info in perfCounterInfo)
                                {
                                    String counterName = info.groupInfo.key
                                            + "." + info.nameInfo.key
                                            + "." + info.rollupType;
                                    // Hashtable.Add throws on a key or name seen before; the catch
                                    // then ends the fill, and all later entries are missing.
                                    counterInfoMap.Add(info.key, info);
                                    counters.Add(counterName, info.key);
                                }

                            }
                        }
                    }
                }

            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Walks the whole inventory from the root folder with buildFullTraversal and reads the
        /// name of every object of entityType. It returns the first object whose name equals
        /// entityName exactly, case included. It returns null when nothing matches or on any error.
        /// </summary>
        public ManagedObjectReference getEntityByName(String entityName,
                                                         String entityType)
        {
            ManagedObjectReference retval = null;
            try
            {

                PropertySpec PROPERTY_SPEC =
                        new PropertySpec();

                PROPERTY_SPEC.all = false;
                PROPERTY_SPEC.pathSet =
                new String[] { "name" };
                // entityType is a managed object type name such as "HostSystem". Objects of other
                // types are walked through but not reported.
                PROPERTY_SPEC.type = entityType;

                PropertySpec[] propertySpecs =
                                    new PropertySpec[]
                                    { PROPERTY_SPEC };
                ObjectSpec objectSpec = new ObjectSpec();
                objectSpec.obj = ROOT_FOLDER;
                objectSpec.skip = true;
                objectSpec.selectSet = buildFullTraversal();
                ObjectSpec[] objectSpecs =
                                    new ObjectSpec[]
                                    {
                                        objectSpec
                                    };

                // Create a PropertyFilterSpec 
                PropertyFilterSpec PROP_FILTER_SPEC = new PropertyFilterSpec();
                PROP_FILTER_SPEC.propSet = propertySpecs;
                PROP_FILTER_SPEC.objectSet = objectSpecs;
                PropertyFilterSpec[] FILTER_SPECS =
                                    new PropertyFilterSpec[] { PROP_FILTER_SPEC };

                ObjectContent[] OBJECT_CONTENTS =
                 VIM_SERVICE.RetrieveProperties(
                     PROP_COLLECTOR, FILTER_SPECS);

                if (OBJECT_CONTENTS != null)
                {
                    foreach (ObjectContent oc in OBJECT_CONTENTS)
                    {
                        ManagedObjectReference mor = oc.obj;
                        String name = null;
                        DynamicProperty[] dynamicProperties = oc.propSet;
                        if (dynamicProperties != null)
                        {
                            foreach (DynamicProperty dp in dynamicProperties)
                            {
                                // Only "name" is requested, so the last property value is the
                                // name.
                                name = (String)dp.val;
                            }
                        }
                        if (name != null && name.Equals(entityName))
                        {
                            retval = mor;
                            break;
                        }
                    }
                }

            }
            catch (Exception)
            {
            }
            return retval;
        }

        //
		// Retrieve the available perf counters for the entity for the past 20 mins
		//
        private PerfMetricId[] getAvailablePerfMetricIds(
               ManagedObjectReference entityMor, int intervalId)
        {
            // Lists the metric ids the entity offered in the 20 minutes before the server's
            // current time. Any error yields null, which getAvailableCounters treats as no
            // availability check.
            PerfMetricId[] retval = null;
            try
            {

                DateTime dt = (VIM_SERVICE.CurrentTime(SIMO_REF)).ToLocalTime();
                int hours = 20;
                DateTime backTime = dt.AddMinutes(-hours);
                retval = VIM_SERVICE.QueryAvailablePerfMetric(
                    PERF_MGR,
                    entityMor, backTime, true, dt,
                            true, hours, true);

            }
            catch (Exception)
            {
            }
            return retval;
        }

        public void printPerfProviderSummary(PerfProviderSummary pps)
        {
        }

        /// <summary>
        /// Builds a set of named traversal specs that together reach hosts and VMs from the root
        /// folder, through folders, datacenters, compute resources, resource pools and hosts. Named
        /// SelectionSpecs refer to specs by name, so every name referenced must belong to a spec in
        /// the returned array. These names use a lowercase "visitFolders", unlike the other two
        /// builders, so specs from different builders cannot be mixed.
        /// </summary>
        public SelectionSpec[] buildFullTraversal()
        {
			//
			// Create a traversal spec that starts from the 'root' objects
			//
			// ResourcePool to Vm
			TraversalSpec rpToVm = new TraversalSpec();
			rpToVm.name = "rpToVm";
			rpToVm.type = "ResourcePool";
			rpToVm.path = "vm";
			rpToVm.skip = false;
			rpToVm.skipSpecified = true;

			// ResourcePool to ResourcePool
			TraversalSpec rpToRp = new TraversalSpec();
			rpToRp.name = "rpToRp";
			rpToRp.type = "ResourcePool";
			rpToRp.path = "resourcePool";
			rpToRp.skip = false;
			rpToRp.skipSpecified = true;
			// Refers to itself by name, so nested resource pools are walked to any depth, and each
			// pool's VMs are reached through rpToVm.
			rpToRp.selectSet = new SelectionSpec[2];
			rpToRp.selectSet[0] = new SelectionSpec();
			rpToRp.selectSet[1] = new SelectionSpec();
			rpToRp.selectSet[0].name = "rpToRp";
			rpToRp.selectSet[1].name = "rpToVm";

			// ComputeResource to ResourcePool
			TraversalSpec crToRp = new TraversalSpec();
			crToRp.name = "crToRp";
			crToRp.type = "ComputeResource";
			crToRp.path = "resourcePool";
			crToRp.skip = false;
			crToRp.skipSpecified = true;
			crToRp.selectSet = new SelectionSpec[2];
			crToRp.selectSet[0] = new SelectionSpec();
			crToRp.selectSet[1] = new SelectionSpec();
			crToRp.selectSet[0].name = "rpToRp";
			crToRp.selectSet[1].name = "rpToVm";

			// ComputeResource to Host
			TraversalSpec crToH = new TraversalSpec();
			crToH.name = "crToH";
			crToH.type = "ComputeResource";
			crToH.path = "host";
			crToH.skip = false;
			crToH.skipSpecified = true;

			// Datacenter to HostFolder
			TraversalSpec dcToHf = new TraversalSpec();
			dcToHf.name = "dcToHf";
			dcToHf.type = "Datacenter";
			dcToHf.path = "hostFolder";
			dcToHf.skip = false;
			dcToHf.selectSet = new SelectionSpec[1];
			dcToHf.selectSet[0] = new SelectionSpec();
			// Leads from the host folder back into the folder recursion, which then reaches
			// compute resources and their hosts and pools.
			dcToHf.selectSet[0].name = "visitFolders";

			// Datacenter to VmFolder
			TraversalSpec dcToVmf = new TraversalSpec();
			dcToVmf.name = "dcToVmf";
			dcToVmf.type = "Datacenter";
			dcToVmf.path = "vmFolder";
			dcToVmf.skip = false;
			dcToVmf.skipSpecified = true;
			dcToVmf.selectSet = new SelectionSpec[1];
			dcToVmf.selectSet[0] = new SelectionSpec();
			dcToVmf.selectSet[0].name = "visitFolders";

			// HostSystem to Vm
			TraversalSpec HToVm = new TraversalSpec();
			HToVm.name = "HToVm";
			HToVm.type = "HostSystem";
			HToVm.path = "vm";
			HToVm.skip = false;
			HToVm.skipSpecified = true;
			HToVm.selectSet = new SelectionSpec[1];
			HToVm.selectSet[0] = new SelectionSpec();
			HToVm.selectSet[0].name = "visitFolders";

			// vApp to Vm
			TraversalSpec vAppToVM = new TraversalSpec();
			vAppToVM.name = "vAppToVM";
			vAppToVM.type = "VirtualApp";
			vAppToVM.path = "vm";

			// vApp to vApp
			TraversalSpec vAppToVApp = new TraversalSpec();
			vAppToVApp.name = "vAppToVApp";
			vAppToVApp.type = "VirtualApp";
			vAppToVApp.path = "resourcePool";
			// SelectionSpec for both vApp to vApp and vApp to Vm
			SelectionSpec vAppRecursion = new SelectionSpec();
			vAppRecursion.name = "vAppToVApp";
			SelectionSpec vmEntry = new SelectionSpec();
			vmEntry.name = "vAppToVM";
			vAppToVApp.selectSet = new SelectionSpec[] { vAppRecursion, vmEntry };

			// Folder to childEntity
			TraversalSpec visitFolders = new TraversalSpec();
			visitFolders.name = "visitFolders";
			visitFolders.type = "Folder";
			visitFolders.path = "childEntity";
			visitFolders.skip = false;
			visitFolders.skipSpecified = true;
			// The seven names route any child of a folder into the spec for its type: subfolders,
			// datacenters, compute resources, hosts and resource pools.
			visitFolders.selectSet = new SelectionSpec[7];
			visitFolders.selectSet[0] = new SelectionSpec();
			visitFolders.selectSet[1] = new SelectionSpec();
			visitFolders.selectSet[2] = new SelectionSpec();
			visitFolders.selectSet[3] = new SelectionSpec();
			visitFolders.selectSet[4] = new SelectionSpec();
			visitFolders.selectSet[5] = new SelectionSpec();
			visitFolders.selectSet[6] = new SelectionSpec();
			visitFolders.selectSet[0].name = "visitFolders";
			visitFolders.selectSet[1].name = "dcToHf";
			visitFolders.selectSet[2].name = "dcToVmf";
			visitFolders.selectSet[3].name = "crToH";
			visitFolders.selectSet[4].name = "crToRp";
			visitFolders.selectSet[5].name = "HToVm";
			visitFolders.selectSet[6].name = "rpToVm";

			// final SelectionSpec that is passed into RetreiveProperties

            return new SelectionSpec[] { visitFolders, dcToVmf, dcToHf, crToH,
                                        crToRp, rpToRp, HToVm, rpToVm };
        }

        /// <summary>
        /// Reads the name of one given object without any traversal and returns the first property
        /// value found. It returns null if nothing comes back, and shows any error in a message
        /// box.
        /// </summary>
        private String getEntityName(ManagedObjectReference obj, String entityType)
        {
            // Building the property specs
            // Now, create a Property Spec that tells what all properties
            // needs to be retrieved for the given entity
            String entityName = null;
            try
            {
                PropertySpec PROPERTY_SPEC = new PropertySpec();

                PROPERTY_SPEC.all = false;
                PROPERTY_SPEC.pathSet =
                                        new String[]
                                        { "name" };

                // The type must match the object's actual type, or the object reports no
                // properties and null is returned.
                PROPERTY_SPEC.type = entityType;

                PropertySpec[] propertySpecs =
                                    new PropertySpec[]
                                    { PROPERTY_SPEC };

                ObjectSpec objectSpec = new ObjectSpec();
                objectSpec.obj = obj;

                ObjectSpec[] objectSpecs =
                                    new ObjectSpec[]
                                    {
                                        objectSpec
                                    };

                // Create a PropertyFilterSpec 
                PropertyFilterSpec PROP_FILTER_SPEC = new PropertyFilterSpec();
                PROP_FILTER_SPEC.propSet = propertySpecs;
                PROP_FILTER_SPEC.objectSet = objectSpecs;

                // Store the PropertyFilterSpec in an array
                PropertyFilterSpec[] FILTER_SPECS =
                                    new PropertyFilterSpec[] { PROP_FILTER_SPEC };

                ObjectContent[] OBJECT_CONTENTS =
                 VIM_SERVICE.RetrieveProperties(
                     PROP_COLLECTOR, FILTER_SPECS);

                if (OBJECT_CONTENTS != null)
                {
                    foreach (ObjectContent oc in OBJECT_CONTENTS)
                    {
                        DynamicProperty[] dynamicProperties = oc.propSet;
                        if (dynamicProperties != null)
                        {
                            foreach (DynamicProperty dp in dynamicProperties)
                            {
                                entityName = (String)dp.val;
                                // Returns straight from inside both loops on the first property,
                                // since only "name" is requested.
                                return entityName;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            return entityName;
        }

        /// <summary>
        /// Has the standard event handler signature. It opens the settings form without blocking,
        /// and fills it with the saved host list only when GeneralUtil.readServerDetails returns
        /// true.
        /// </summary>
        public void settingsClicked(Object sender, EventArgs e)
        {
            ServerSettings ss = new ServerSettings();
            if (GeneralUtil.readServerDetails())
            {
                ss.populateDetails(GeneralUtil.vmHostList);
            }
            ss.Show();
        }
    }
}
