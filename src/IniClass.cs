/*
 * Reads and writes key=value pairs in section-based UTF-8 ini files, comparing section and key
 * names case-insensitively. ReadString scans line by line and returns the first matching trimmed
 * value, or the default. WriteString rewrites the whole file: it replaces the key in place,
 * inserts it at the end of its section, or appends a new section at the end of the file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace StepDriver
{
    /// <summary>
    /// ini 文件读写
    /// </summary>
    internal class IniClass
    {
        public static string ReadString(string section, string key, string defaultValue, string path)
        {
            if (!File.Exists(path)) return defaultValue;
            // Stays null until the first header, so keys above any section never match.
            string current = null;
            foreach (var raw in File.ReadAllLines(path, Encoding.UTF8))
            {
                var line = raw.Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                    current = line.Substring(1, line.Length - 2).Trim();
                else if (string.Equals(current, section, StringComparison.OrdinalIgnoreCase) && line.Contains("="))
                {
                    // The split is at the first '=', so a value may itself contain '='.
                    var pos = line.IndexOf('=');
                    if (string.Equals(line.Substring(0, pos).Trim(), key, StringComparison.OrdinalIgnoreCase))
                        return line.Substring(pos + 1).Trim();
                }
            }
            return defaultValue;
        }

        public static void WriteString(string section, string key, string value, string path)
        {
            var lines = new List<string>(File.Exists(path) ? File.ReadAllLines(path, Encoding.UTF8) : new string[0]);
            int sectionLine = lines.FindIndex(l => l.Trim().Equals($"[{section}]", StringComparison.OrdinalIgnoreCase));
            if (sectionLine == -1)
            {
                lines.Add($"[{section}]");
                lines.Add($"{key}={value}");
            }
            else
            {
                // A section ends at the next line that starts with '[' or at end of file; e.g.
                // with the header at index 2 and the next header at 5, only indices 3 and 4 are
                // searched.
                int end = lines.FindIndex(sectionLine + 1, l => l.Trim().StartsWith("["));
                if (end == -1) end = lines.Count;
                int keyLine = lines.FindIndex(sectionLine + 1, end - sectionLine - 1,
                    l => l.Contains("=") && l.Substring(0, l.IndexOf('=')).Trim().Equals(key, StringComparison.OrdinalIgnoreCase));
                // A new key goes just before the next header, which keeps it inside its own
                // section.
                if (keyLine == -1) lines.Insert(end, $"{key}={value}");
                else lines[keyLine] = $"{key}={value}";
            }
            File.WriteAllLines(path, lines, Encoding.UTF8);
        }
    }

    /// <summary>
    /// 软件设置的写入
    /// </summary>
    internal class StepConfig : IniClass
    {
    }
}
