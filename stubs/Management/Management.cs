// Stand-in for WMI (System.Management), which Mono does not implement: compiled into the library
// off Windows, with only what cSafe calls. The machine's systemd machine ID stands for the disk
// and BIOS serial numbers.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace System.Management
{
    internal class PropertyData
    {
        public string Name { get; private set; }
        public object Value { get; private set; }

        public PropertyData(string name, object value)
        {
            Name = name;
            Value = value;
        }
    }

    internal class PropertyDataCollection : List<PropertyData>
    {
        public PropertyData this[string name]
        {
            get { return this.First(p => p.Name == name); }
        }
    }

    internal class ManagementObject
    {
        public PropertyDataCollection Properties = new PropertyDataCollection();
    }

    internal class ManagementObjectSearcher
    {
        private readonly string className;

        /// <summary>Takes a query of the form SELECT ... FROM class.</summary>
        public ManagementObjectSearcher(string query)
        {
            className = query.Substring(query.IndexOf(" FROM ", StringComparison.OrdinalIgnoreCase) + 6).Trim();
        }

        public List<ManagementObject> Get()
        {
            List<ManagementObject> objects = new List<ManagementObject>();
            string machineId = new[] { "/etc/machine-id", "/var/lib/dbus/machine-id" }
                .Where(File.Exists).Select(f => File.ReadAllText(f).Trim()).FirstOrDefault();
            if (machineId == null) return objects;

            ManagementObject found = new ManagementObject();
            // Only Win32_LogicalDisk and Win32_BIOS give an object here, a single one each, built
            // from the machine ID. WMI itself answers any class it has, with one object per
            // instance.
            if (className.Equals("Win32_LogicalDisk", StringComparison.OrdinalIgnoreCase))
            {
                found.Properties.Add(new PropertyData("DeviceID", "C:"));
                found.Properties.Add(new PropertyData("VolumeSerialNumber", machineId.Substring(0, 8).ToUpperInvariant()));
                objects.Add(found);
            }
            else if (className.Equals("Win32_BIOS", StringComparison.OrdinalIgnoreCase))
            {
                found.Properties.Add(new PropertyData("SerialNumber", machineId));
                objects.Add(found);
            }
            return objects;
        }
    }
}
