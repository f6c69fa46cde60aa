// Stand-in for the data types of VMware's generated vSphere web-service client (Vim25Api), which
// no registry here serves: only the types and members that VMMonitor's WorkerThread uses.
using System;

namespace Vim25Api
{
    public class ManagedObjectReference
    {
        public String type;
        public String Value;
    }

    public class ServiceContent
    {
        public ManagedObjectReference rootFolder;
        public ManagedObjectReference propertyCollector;
        public ManagedObjectReference sessionManager;
        public ManagedObjectReference perfManager;
    }

    public class SelectionSpec
    {
        public String name;
    }

    public class TraversalSpec : SelectionSpec
    {
        public String type;
        public String path;
        public bool skip;
        public bool skipSpecified;
        public SelectionSpec[] selectSet;
    }

    public class PropertySpec
    {
        public String type;
        public bool all;
        public String[] pathSet;
    }

    public class ObjectSpec
    {
        public ManagedObjectReference obj;
        public bool skip;
        public SelectionSpec[] selectSet;
    }

    public class PropertyFilterSpec
    {
        public PropertySpec[] propSet;
        public ObjectSpec[] objectSet;
    }

    public class ObjectContent
    {
        public ManagedObjectReference obj;
        public DynamicProperty[] propSet;
    }

    public class DynamicProperty
    {
        public String name;
        public Object val;
    }

    public class ElementDescription
    {
        public String key;
    }

    public enum PerfSummaryType
    {
        average, maximum, minimum, latest, summation, none
    }

    public class PerfCounterInfo
    {
        public int key;
        public ElementDescription groupInfo;
        public ElementDescription nameInfo;
        public PerfSummaryType rollupType;
    }

    public class PerfMetricId
    {
        public int counterId;
        public String instance;
    }

    public class PerfQuerySpec
    {
        public ManagedObjectReference entity;
        public DateTime startTime;
        public bool startTimeSpecified;
        public DateTime endTime;
        public bool endTimeSpecified;
        public int maxSample;
        public bool maxSampleSpecified;
        public PerfMetricId[] metricId;
        public int intervalId;
        public bool intervalIdSpecified;
    }

    public class PerfEntityMetricBase
    {
        public ManagedObjectReference entity;
    }

    public class PerfEntityMetric : PerfEntityMetricBase
    {
        public PerfSampleInfo[] sampleInfo;
        public PerfMetricSeries[] value;
    }

    public class PerfSampleInfo
    {
        public DateTime timestamp;
        public int interval;
    }

    public class PerfMetricSeries
    {
        public PerfMetricId id;
    }

    public class PerfMetricIntSeries : PerfMetricSeries
    {
        public long[] value;
    }

    public class PerfProviderSummary
    {
        public ManagedObjectReference entity;
        public bool currentSupported;
        public bool summarySupported;
        public int refreshRate;
    }
}
