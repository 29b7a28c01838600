/*
 * Reads and writes an INI file by handling it as a list of lines. Each public call takes the
 * shared lock and loads the whole file. It then finds the section header and the key by scanning
 * lines, and a write saves every line back. Line order is kept, and comment and unrecognized lines
 * pass through unchanged. A missing file reads as empty.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Text;

namespace Pro.Common.FileHelper
{
    /// <summary>
    /// INI 文件读写（[节] 键=值）。每次读都读文件，每次写都整文件写回；文件或目录不存在时读得到默认值，写时创建。
    /// 节名、键名不分大小写。
    /// </summary>
    public class IniFileHelper
    {
        /// <summary>
        /// Static, so one lock serializes every instance in the process, whatever its path. Other
        /// processes are not covered.
        /// </summary>
        private static readonly object _sync = new object();
        private readonly string _path;

        public IniFileHelper(string path)
        {
            _path = path;
        }

        public string ReadString(string section, string key, string defaultValue)
        {
            lock (_sync)
            {
                var lines = Load();
                int s = FindSection(lines, section);
                // A missing file loads as an empty list, so this returns the default.
                if (s < 0) return defaultValue;
                int k = FindKey(lines, s, key);
                if (k < 0) return defaultValue;
                string line = lines[k];
                // The value is everything after the first '=', trimmed. For example, 'a = b=c'
                // gives 'b=c'.
                return line.Substring(line.IndexOf('=') + 1).Trim();
            }
        }

        public void WriteString(string section, string key, string value)
        {
            lock (_sync)
            {
                var lines = Load();
                // Line breaks become spaces, because a value has to stay on one line to be found
                // again.
                string entry = key + "=" + (value ?? string.Empty).Replace("\r", " ").Replace("\n", " ");
                int s = FindSection(lines, section);
                if (s < 0)
                {
                    // A new section is appended at the end of the file.
                    lines.Add("[" + section + "]");
                    lines.Add(entry);
                }
                else
                {
                    int k = FindKey(lines, s, key);
                    if (k >= 0) lines[k] = entry;
                    else lines.Insert(SectionEnd(lines, s), entry);
                }
                Save(lines);
            }
        }

        public void DeleteKey(string section, string key)
        {
            lock (_sync)
            {
                var lines = Load();
                int s = FindSection(lines, section);
                // A missing section or key makes this a no-op, and the file is not rewritten.
                int k = s < 0 ? -1 : FindKey(lines, s, key);
                if (k < 0) return;
                lines.RemoveAt(k);
                Save(lines);
            }
        }

        public void EraseSection(string section)
        {
            lock (_sync)
            {
                var lines = Load();
                int s = FindSection(lines, section);
                if (s < 0) return;
                // Removes the header and every line up to the next header, including comments and
                // blank lines.
                lines.RemoveRange(s, SectionEnd(lines, s) - s);
                Save(lines);
            }
        }

        /// <summary>把所有节名加到 sections 里。</summary>
        public void ReadSections(StringCollection sections)
        {
            lock (_sync)
            {
                foreach (string line in Load())
                {
                    string name = SectionName(line);
                    // Duplicate section names are all added, though the lookups use only the first
                    // match.
                    if (name != null) sections.Add(name);
                }
            }
        }

        private List<string> Load()
        {
            if (string.IsNullOrEmpty(_path) || !File.Exists(_path)) return new List<string>();
            // Reading as UTF-8 accepts files with or without a BOM. Save always writes without
            // one.
            return new List<string>(File.ReadAllLines(_path, Encoding.UTF8));
        }

        private void Save(List<string> lines)
        {
            string dir = Path.GetDirectoryName(Path.GetFullPath(_path));
            if (!Directory.Exists(dir)) Directory.CreateDirectory(dir);
            File.WriteAllLines(_path, lines, new UTF8Encoding(false));
        }

        private static string SectionName(string line)
        {
            string t = line.Trim();
            // Example: '  [ Main ]  ' gives 'Main', and '[]' gives an empty name.
            return t.Length >= 2 && t[0] == '[' && t[t.Length - 1] == ']' ? t.Substring(1, t.Length - 2).Trim() : null;
        }

        private static int FindSection(List<string> lines, string section)
        {
            for (int i = 0; i < lines.Count; i++)
                if (string.Equals(SectionName(lines[i]), section, StringComparison.OrdinalIgnoreCase)) return i;
            return -1;
        }

        /// <summary>节头之后第一个节头（或文件尾）的下标。</summary>
        private static int SectionEnd(List<string> lines, int sectionIndex)
        {
            int i = sectionIndex + 1;
            while (i < lines.Count && SectionName(lines[i]) == null) i++;
            return i;
        }

        private static int FindKey(List<string> lines, int sectionIndex, string key)
        {
            int end = SectionEnd(lines, sectionIndex);
            for (int i = sectionIndex + 1; i < end; i++)
            {
                string t = lines[i].TrimStart();
                // Lines starting with ';' or '#' are comments and never match a key.
                if (t.StartsWith(";") || t.StartsWith("#")) continue;
                int eq = t.IndexOf('=');
                // The eq > 0 test skips lines that start with '='. Key text is trimmed, so ' Key =
                // v' matches 'key'.
                if (eq > 0 && string.Equals(t.Substring(0, eq).Trim(), key, StringComparison.OrdinalIgnoreCase)) return i;
            }
            return -1;
        }
    }
}
