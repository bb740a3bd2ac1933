// Stand-in for the WinCE Application Manager (CEAppMgr.exe), the host program that installs CAB
// files onto a connected Windows CE device. It is not rebuilt: it reads the Setup.ini it is handed
// and reports, for each component that [CEAppManager] names, its Description and CAB files.
using System;
using System.Collections.Generic;
using System.IO;

namespace CEAppMgr
{
    public class Program
    {
        static int Main(string[] args)
        {
            if (args.Length != 1 || !File.Exists(args[0]))
            {
                Console.Error.WriteLine("CEAppMgr: cannot read the Setup.ini file '{0}'.", args.Length > 0 ? args[0] : "");
                return 1;
            }

            // section -> its key/value pairs in file order, so several lines of one key (Component) are all kept.
            Dictionary<string, List<KeyValuePair<string, string>>> ini = new Dictionary<string, List<KeyValuePair<string, string>>>(StringComparer.OrdinalIgnoreCase);
            List<KeyValuePair<string, string>> section = null;
            foreach (string raw in File.ReadAllLines(args[0]))
            {
                string line = raw.Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                    ini[line.Substring(1, line.Length - 2).Trim()] = section = new List<KeyValuePair<string, string>>();
                else if (section != null && line.IndexOf('=') >= 0 && !line.StartsWith(";"))
                {
                    int eq = line.IndexOf('=');
                    section.Add(new KeyValuePair<string, string>(line.Substring(0, eq).Trim(), line.Substring(eq + 1).Trim()));
                }
            }

            foreach (string component in Values(ini, "CEAppManager", "Component"))
            {
                Console.WriteLine("Component: {0}", component);
                Console.WriteLine("  Description: {0}", string.Join(", ", Values(ini, component, "Description")));
                Console.WriteLine("  CabFiles: {0}", string.Join(", ", Values(ini, component, "CabFiles")));
            }
            return 0;
        }

        static List<string> Values(Dictionary<string, List<KeyValuePair<string, string>>> ini, string section, string key)
        {
            List<string> values = new List<string>();
            List<KeyValuePair<string, string>> entries;
            if (ini.TryGetValue(section, out entries))
                foreach (KeyValuePair<string, string> entry in entries)
                    if (string.Equals(entry.Key, key, StringComparison.OrdinalIgnoreCase))
                        values.Add(entry.Value);
            return values;
        }
    }
}
