// Stand-in for WMI (System.Management), a Windows host service that Mono does not implement.
// Only what SerialUtile.GetComList / SerialPortOperation.GetComList call: any query answers
// one Win32_PnPEntity-like object per serial port named like a Windows port, that is each
// file or link COM<n> in the working directory (where Mono's SerialPort opens "COM<n>", and
// where the device stand-in puts its link). Each object's "Name" is "Serial port (COM<n>)".
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace System.Management
{
    public class ManagementObjectSearcher : IDisposable
    {
        public ManagementObjectSearcher(string queryString) { }

        public ManagementObjectCollection Get()
        {
            var ports = new List<ManagementBaseObject>();
            foreach (string path in Directory.GetFiles(Environment.CurrentDirectory, "COM*"))
            {
                string name = Path.GetFileName(path);
                if (Regex.IsMatch(name, "^COM[0-9]+$"))
                    ports.Add(new ManagementBaseObject("Serial port (" + name + ")"));
            }
            return new ManagementObjectCollection(ports);
        }

        public void Dispose() { }
    }

    public class ManagementObjectCollection : IEnumerable, IDisposable
    {
        private readonly List<ManagementBaseObject> items;

        internal ManagementObjectCollection(List<ManagementBaseObject> items) { this.items = items; }

        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }

        public void Dispose() { }
    }

    public class ManagementBaseObject
    {
        internal ManagementBaseObject(string name) { Properties = new PropertyDataCollection(name); }

        public PropertyDataCollection Properties { get; private set; }
    }

    public class PropertyDataCollection
    {
        private readonly string name;

        internal PropertyDataCollection(string name) { this.name = name; }

        /// <summary>Only "Name" has a value.</summary>
        public PropertyData this[string propertyName]
        {
            get { return new PropertyData("Name".Equals(propertyName) ? name : null); }
        }
    }

    public class PropertyData
    {
        internal PropertyData(object value) { Value = value; }

        public object Value { get; private set; }
    }
}
