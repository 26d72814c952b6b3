// Stand-in for WMI: the searcher, collection and object of System.Management that the program
// calls. A query "SELECT cols FROM Class [WHERE cond]" is answered from this machine's own data
// (MachineData); the WHERE part takes conditions "Prop!=null" and "Prop=\"value\"" joined by "and".
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace System.Management
{
    public class ManagementObjectSearcher : IDisposable
    {
        private readonly string query;

        public ManagementObjectSearcher(string queryString)
        {
            query = queryString;
        }

        public ManagementObjectCollection Get()
        {
            Match m = Regex.Match(query, @"^\s*SELECT\s+(.+?)\s+FROM\s+(\w+)(?:\s+WHERE\s+(.+))?\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if (!m.Success)
            {
                throw new ManagementException("Invalid query");
            }
            var objects = new List<ManagementObject>();
            foreach (Dictionary<string, object> properties in MachineData.Instances(m.Groups[2].Value))
            {
                if (!m.Groups[3].Success || Matches(properties, m.Groups[3].Value))
                {
                    objects.Add(new ManagementObject(properties));
                }
            }
            return new ManagementObjectCollection(objects);
        }

        private static bool Matches(Dictionary<string, object> properties, string condition)
        {
            foreach (string part in Regex.Split(condition, @"\s+and\s+", RegexOptions.IgnoreCase))
            {
                Match notNull = Regex.Match(part, @"^\s*(\w+)\s*!=\s*null\s*$", RegexOptions.IgnoreCase);
                Match equals = Regex.Match(part, @"^\s*(\w+)\s*=\s*""((?:[^""\\]|\\.)*)""\s*$");
                if (notNull.Success)
                {
                    if (Value(properties, notNull.Groups[1].Value) == null) return false;
                }
                else if (equals.Success)
                {
                    string wanted = Regex.Replace(equals.Groups[2].Value, @"\\(.)", "$1");
                    // String conditions compare case-sensitively here, unlike WQL, whose string
                    // comparisons ignore case.
                    if (!Equals(Value(properties, equals.Groups[1].Value)?.ToString(), wanted)) return false;
                }
                else
                {
                    throw new ManagementException("Invalid query");
                }
            }
            return true;
        }

        internal static object Value(Dictionary<string, object> properties, string name)
        {
            return properties.TryGetValue(name, out object value) ? value : null;
        }

        public void Dispose()
        {
        }
    }

    public class ManagementObjectCollection : IEnumerable, IDisposable
    {
        private readonly List<ManagementObject> objects;

        internal ManagementObjectCollection(List<ManagementObject> objects)
        {
            this.objects = objects;
        }

        public int Count => objects.Count;

        public IEnumerator GetEnumerator() => objects.GetEnumerator();

        public void Dispose()
        {
        }
    }

    public class ManagementObject
    {
        private readonly Dictionary<string, object> properties;

        internal ManagementObject(Dictionary<string, object> properties)
        {
            this.properties = properties;
        }

        /// <summary>
        /// A property the instance lacks gives null here, where System.Management throws a
        /// ManagementException. The SELECT list is also ignored, so properties that were not
        /// selected read as if they were.
        /// </summary>
        public object this[string propertyName] => ManagementObjectSearcher.Value(properties, propertyName);
    }

    public class ManagementException : Exception
    {
        public ManagementException(string message) : base(message)
        {
        }
    }
}
