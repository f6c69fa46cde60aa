// Stand-in for VimService, the class of VMware's generated client that calls the vSphere web
// service of an ESX host. Neither the library nor a host can be had here, so this class is the
// host: it serves the host named in Url from the host file <host>.xml in the folder that the
// environment variable VIM_STANDIN_HOSTS names, by default the hosts folder beside this assembly.
// A host file holds the product, the login the host accepts, its virtual machines and, for the
// host and each VM, counter values as a host reports them; a counter with several values gives
// the next one at each query. The inventory is laid out as an ESX host's: root folder,
// datacenter, its vmFolder with the VMs, its hostFolder with a compute resource holding the host.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Xml.Linq;

namespace Vim25Api
{
    public class VimService
    {
        // The counters the host knows, each keyed by its position in this list plus one.
        private static readonly String[] COUNTER_NAMES = {
            "cpu.usage.average", "cpu.usagemhz.average", "mem.usage.average", "mem.consumed.average",
            "disk.usage.average", "disk.read.average", "disk.write.average",
            "net.usage.average", "net.received.average", "net.transmitted.average" };

        private class ManagedObject
        {
            public ManagedObjectReference mor;
            public Dictionary<String, Object> properties = new Dictionary<String, Object>();
            // The host file's element whose counter children are this object's figures.
            public XElement counters;
        }

        private Dictionary<String, ManagedObject> objects;
        private ServiceContent content;
        private XElement hostFile;
        private bool loggedIn;
        private Dictionary<String, int> nextSample = new Dictionary<String, int>();

        public String Url { get; set; }

        public CookieContainer CookieContainer { get; set; }

        public ServiceContent RetrieveServiceContent(ManagedObjectReference _this)
        {
            if (content == null)
            {
                load();
            }
            return content;
        }

        public void Login(ManagedObjectReference _this, String userName, String password, String locale)
        {
            RetrieveServiceContent(_this);
            if (userName != (String)hostFile.Attribute("user") || password != (String)hostFile.Attribute("password"))
            {
                throw new Exception("Cannot log in: incorrect user name or password.");
            }
            loggedIn = true;
        }

        public void Logout(ManagedObjectReference _this)
        {
            session();
            loggedIn = false;
        }

        public DateTime CurrentTime(ManagedObjectReference _this)
        {
            return DateTime.UtcNow;
        }

        public ObjectContent[] RetrieveProperties(ManagedObjectReference _this, PropertyFilterSpec[] specSet)
        {
            session();
            List<ObjectContent> result = new List<ObjectContent>();
            foreach (PropertyFilterSpec filter in specSet)
            {
                List<ManagedObject> found = new List<ManagedObject>();
                foreach (ObjectSpec objectSpec in filter.objectSet)
                {
                    ManagedObject start = objects[objectSpec.obj.Value];
                    if (!objectSpec.skip)
                    {
                        found.Add(start);
                    }
                    Dictionary<String, TraversalSpec> named = new Dictionary<String, TraversalSpec>();
                    collectTraversals(objectSpec.selectSet, named);
                    HashSet<String> visited = new HashSet<String>();
                    foreach (SelectionSpec spec in objectSpec.selectSet ?? new SelectionSpec[0])
                    {
                        walk(start, spec, named, found, visited);
                    }
                }
                foreach (ManagedObject mo in found)
                {
                    foreach (PropertySpec propertySpec in filter.propSet)
                    {
                        if (propertySpec.type == mo.mor.type)
                        {
                            List<DynamicProperty> props = new List<DynamicProperty>();
                            foreach (KeyValuePair<String, Object> p in mo.properties)
                            {
                                if (propertySpec.all || Array.IndexOf(propertySpec.pathSet, p.Key) >= 0)
                                {
                                    props.Add(new DynamicProperty { name = p.Key, val = p.Value });
                                }
                            }
                            result.Add(new ObjectContent { obj = mo.mor, propSet = props.ToArray() });
                        }
                    }
                }
            }
            return result.ToArray();
        }

        public PerfMetricId[] QueryAvailablePerfMetric(ManagedObjectReference _this, ManagedObjectReference entity,
            DateTime beginTime, bool beginTimeSpecified, DateTime endTime, bool endTimeSpecified,
            int intervalId, bool intervalIdSpecified)
        {
            session();
            List<PerfMetricId> ids = new List<PerfMetricId>();
            XElement counters = objects[entity.Value].counters;
            if (counters != null)
            {
                foreach (XElement counter in counters.Elements("counter"))
                {
                    int key = Array.IndexOf(COUNTER_NAMES, (String)counter.Attribute("name")) + 1;
                    if (key > 0)
                    {
                        ids.Add(new PerfMetricId { counterId = key, instance = "" });
                    }
                }
            }
            return ids.ToArray();
        }

        public PerfEntityMetricBase[] QueryPerf(ManagedObjectReference _this, PerfQuerySpec[] querySpec)
        {
            session();
            List<PerfEntityMetricBase> result = new List<PerfEntityMetricBase>();
            foreach (PerfQuerySpec spec in querySpec)
            {
                if (spec == null)
                {
                    continue;
                }
                XElement counters = objects[spec.entity.Value].counters;
                List<PerfMetricSeries> series = new List<PerfMetricSeries>();
                foreach (PerfMetricId id in spec.metricId)
                {
                    if (id == null || counters == null || id.counterId < 1 || id.counterId > COUNTER_NAMES.Length)
                    {
                        continue;
                    }
                    foreach (XElement counter in counters.Elements("counter"))
                    {
                        if ((String)counter.Attribute("name") == COUNTER_NAMES[id.counterId - 1])
                        {
                            String[] values = ((String)counter.Attribute("values")).Split(
                                new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                            String key = spec.entity.Value + "/" + id.counterId;
                            int next;
                            nextSample.TryGetValue(key, out next);
                            nextSample[key] = next + 1;
                            series.Add(new PerfMetricIntSeries
                            {
                                id = new PerfMetricId { counterId = id.counterId, instance = "" },
                                value = new long[] { long.Parse(values[next % values.Length]) }
                            });
                        }
                    }
                }
                result.Add(new PerfEntityMetric
                {
                    entity = spec.entity,
                    sampleInfo = new PerfSampleInfo[] { new PerfSampleInfo { timestamp = DateTime.UtcNow, interval = spec.intervalId } },
                    value = series.ToArray()
                });
            }
            return result.ToArray();
        }

        public PerfProviderSummary QueryPerfProviderSummary(ManagedObjectReference _this, ManagedObjectReference entity)
        {
            session();
            return new PerfProviderSummary { entity = entity, currentSupported = true, summarySupported = true, refreshRate = 20 };
        }

        private void session()
        {
            if (!loggedIn)
            {
                throw new Exception("The session is not authenticated.");
            }
        }

        // Follows a TraversalSpec, or the TraversalSpec that a SelectionSpec names, from an object
        // of its type along its path, keeping what it reaches unless skip is set.
        private void walk(ManagedObject mo, SelectionSpec spec, Dictionary<String, TraversalSpec> named,
            List<ManagedObject> found, HashSet<String> visited)
        {
            TraversalSpec traversal = spec as TraversalSpec;
            if (traversal == null && (spec.name == null || !named.TryGetValue(spec.name, out traversal)))
            {
                return;
            }
            Object next;
            if (traversal.type != mo.mor.type || !visited.Add(mo.mor.Value + "/" + traversal.name)
                || !mo.properties.TryGetValue(traversal.path, out next))
            {
                return;
            }
            ManagedObjectReference[] children = next as ManagedObjectReference[]
                ?? new ManagedObjectReference[] { (ManagedObjectReference)next };
            foreach (ManagedObjectReference child in children)
            {
                ManagedObject childObject = objects[child.Value];
                if (!traversal.skip && !found.Contains(childObject))
                {
                    found.Add(childObject);
                }
                foreach (SelectionSpec childSpec in traversal.selectSet ?? new SelectionSpec[0])
                {
                    walk(childObject, childSpec, named, found, visited);
                }
            }
        }

        private static void collectTraversals(SelectionSpec[] specs, Dictionary<String, TraversalSpec> named)
        {
            foreach (SelectionSpec spec in specs ?? new SelectionSpec[0])
            {
                TraversalSpec traversal = spec as TraversalSpec;
                if (traversal != null && traversal.name != null && !named.ContainsKey(traversal.name))
                {
                    named.Add(traversal.name, traversal);
                    collectTraversals(traversal.selectSet, named);
                }
            }
        }

        private ManagedObject add(String type, String value, params Object[] properties)
        {
            ManagedObject mo = new ManagedObject();
            mo.mor = new ManagedObjectReference { type = type, Value = value };
            for (int i = 0; i < properties.Length; i += 2)
            {
                mo.properties.Add((String)properties[i], properties[i + 1]);
            }
            objects.Add(value, mo);
            return mo;
        }

        private void load()
        {
            String host = new Uri(Url).Host;
            String folder = Environment.GetEnvironmentVariable("VIM_STANDIN_HOSTS");
            if (String.IsNullOrEmpty(folder))
            {
                folder = Path.Combine(Path.GetDirectoryName(typeof(VimService).Assembly.Location), "hosts");
            }
            String file = Path.Combine(folder, host + ".xml");
            if (!File.Exists(file))
            {
                throw new WebException("Unable to connect to the remote server", WebExceptionStatus.ConnectFailure);
            }
            hostFile = XElement.Load(file);
            objects = new Dictionary<String, ManagedObject>();

            List<ManagedObjectReference> vms = new List<ManagedObjectReference>();
            foreach (XElement vm in hostFile.Elements("vm"))
            {
                ManagedObject vmObject = add("VirtualMachine", "vm-" + (vms.Count + 1),
                    "name", (String)vm.Attribute("name"),
                    "runtime.powerState", (String)vm.Attribute("powerState"),
                    "summary.config.guestFullName", (String)vm.Attribute("guestOS"));
                vmObject.counters = vm;
                vms.Add(vmObject.mor);
            }
            ManagedObject hostSystem = add("HostSystem", "host", "name", host,
                "config.product.name", (String)hostFile.Attribute("product"),
                "config.product.version", (String)hostFile.Attribute("version"),
                "vm", vms.ToArray());
            hostSystem.counters = hostFile;
            ManagedObject pool = add("ResourcePool", "root-pool", "name", "Resources", "vm", vms.ToArray());
            ManagedObject compute = add("ComputeResource", "compute-resource", "name", host,
                "host", new ManagedObjectReference[] { hostSystem.mor }, "resourcePool", pool.mor);
            ManagedObject hostFolder = add("Folder", "host-folder", "name", "host",
                "childEntity", new ManagedObjectReference[] { compute.mor });
            ManagedObject vmFolder = add("Folder", "vm-folder", "name", "vm", "childEntity", vms.ToArray());
            ManagedObject datacenter = add("Datacenter", "datacenter", "name", "datacenter",
                "vmFolder", vmFolder.mor, "hostFolder", hostFolder.mor);
            ManagedObject rootFolder = add("Folder", "root-folder", "name", "Datacenters",
                "childEntity", new ManagedObjectReference[] { datacenter.mor });

            PerfCounterInfo[] perfCounters = new PerfCounterInfo[COUNTER_NAMES.Length];
            for (int i = 0; i < COUNTER_NAMES.Length; i++)
            {
                String[] parts = COUNTER_NAMES[i].Split('.');
                perfCounters[i] = new PerfCounterInfo
                {
                    key = i + 1,
                    groupInfo = new ElementDescription { key = parts[0] },
                    nameInfo = new ElementDescription { key = parts[1] },
                    rollupType = (PerfSummaryType)Enum.Parse(typeof(PerfSummaryType), parts[2])
                };
            }
            content = new ServiceContent
            {
                rootFolder = rootFolder.mor,
                propertyCollector = add("PropertyCollector", "propertyCollector").mor,
                sessionManager = add("SessionManager", "SessionManager").mor,
                perfManager = add("PerformanceManager", "PerfMgr", "perfCounter", perfCounters).mor
            };
        }
    }
}
