// Stand-in for Windows' WMI (System.Management), used when not building on Windows, where Mono's
// System.Management throws NotImplementedException. Only the members gardeto calls. Instances come
// from the text file named by the environment variable WMI_DATA, one a line: the class name, then
// Property=Value fields, all separated by tabs. No variable or no file: no instances.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace System.Management
{
    public enum ImpersonationLevel { Default, Impersonate }

    public enum AuthenticationLevel { Default }

    public class ConnectionOptions
    {
        public ImpersonationLevel Impersonation { get; set; }
        public AuthenticationLevel Authentication { get; set; }
        public bool EnablePrivileges { get; set; }
    }

    public class ManagementScope
    {
        /// <summary>
        /// Path and options are ignored and Connect does nothing, so no connection is made or can
        /// fail here, unlike WMI, which binds to the namespace and throws on failure.
        /// </summary>
        public ManagementScope(string path, ConnectionOptions options)
        {
        }

        public void Connect()
        {
        }
    }

    public class ManagementPath
    {
        public string ClassName;

        public ManagementPath(string path)
        {
            ClassName = path;
        }
    }

    public class ObjectGetOptions
    {
    }

    public class PropertyData
    {
        public object Value;
    }

    public class PropertyDataCollection
    {
        readonly ManagementObject owner;

        internal PropertyDataCollection(ManagementObject owner)
        {
            this.owner = owner;
        }

        public PropertyData this[string name]
        {
            get { return new PropertyData { Value = owner[name] }; }
        }
    }

    public class ManagementObject
    {
        // Property names match without regard to case, as in WMI; an unset property is null.
        internal readonly Dictionary<string, string> values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Every value is a string here and an unknown name gives null, whereas WMI returns typed
        /// values and throws ManagementException for a property the class lacks.
        /// </summary>
        public object this[string name]
        {
            get
            {
                string value;
                return values.TryGetValue(name, out value) ? value : null;
            }
        }

        public object GetPropertyValue(string name)
        {
            return this[name];
        }

        public PropertyDataCollection Properties
        {
            get { return new PropertyDataCollection(this); }
        }

        /// <summary>
        /// The instances of a class in the WMI_DATA file, those whose prop equals value when prop is
        /// given.
        /// </summary>
        internal static ManagementObjectCollection instances(string class_name, string prop, string value)
        {
            List<ManagementObject> ret = new List<ManagementObject>();
            string path = Environment.GetEnvironmentVariable("WMI_DATA");
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                return new ManagementObjectCollection(ret);
            }
            foreach (string line in File.ReadAllLines(path))
            {
                string[] fields = line.Split('\t');
                if (!fields[0].Equals(class_name, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                ManagementObject obj = new ManagementObject();
                foreach (string field in fields.Skip(1))
                {
                    int eq = field.IndexOf('=');
                    if (eq > 0)
                    {
                        obj.values[field.Substring(0, eq)] = field.Substring(eq + 1);
                    }
                }
                // The where value must match with exact case here, while WQL string comparison
                // ignores case.
                if (prop == null || value.Equals(obj[prop]))
                {
                    ret.Add(obj);
                }
            }
            return new ManagementObjectCollection(ret);
        }
    }

    public class ManagementClass : ManagementObject
    {
        readonly string class_name;

        public ManagementClass(ManagementScope scope, ManagementPath path, ObjectGetOptions options)
        {
            class_name = path.ClassName;
        }

        public void Get()
        {
        }

        public ManagementObjectCollection GetInstances()
        {
            return instances(class_name, null, null);
        }
    }

    public class ManagementObjectCollection : IEnumerable
    {
        readonly List<ManagementObject> items;

        internal ManagementObjectCollection(List<ManagementObject> items)
        {
            this.items = items;
        }

        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }

    public class ManagementObjectSearcher
    {
        // select * from CLASS, with an optional where PROP='value' whose value escapes \\ and \'.
        static readonly Regex wql = new Regex(@"^\s*select\s+\*\s+from\s+(\w+)(?:\s+where\s+(\w+)\s*=\s*'((?:[^'\\]|\\.)*)')?\s*$", RegexOptions.IgnoreCase);

        readonly string query;

        public ManagementObjectSearcher(string query)
        {
            this.query = query;
        }

        public ManagementObjectSearcher(string scope, string query)
        {
            this.query = query;
        }

        public ManagementObjectCollection Get()
        {
            // Only this narrow WQL form is accepted, and any other query throws ArgumentException;
            // the scope passed to the two-argument constructor is dropped.
            Match m = wql.Match(query);
            if (!m.Success)
            {
                throw new ArgumentException("Invalid query: " + query);
            }
            string prop = m.Groups[2].Success ? m.Groups[2].Value : null;
            return ManagementObject.instances(m.Groups[1].Value, prop, Regex.Replace(m.Groups[3].Value, @"\\(.)", "$1"));
        }
    }
}
