/*
 * A small stand-in for the maker's shared library (calravia.common), written from the calls the
 * reader GUI makes: texts read from a language file embedded in the calling assembly, one
 * key=value a line, '#' starting a comment.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using calravia.common.Exceptions;

namespace calravia.common.ResManager
{
    /// <summary>Finds and loads the language file of an assembly.</summary>
    public static class LanguageManager
    {
        /// <summary>
        /// Reads the embedded resource named "&lt;lang&gt;.txt" (ignoring case) of the assembly;
        /// throws when there is none.
        /// </summary>
        public static TxtResourceManager InitLanguage(string lang, Assembly assembly)
        {
            string file = lang + ".txt";
            string name = assembly.GetManifestResourceNames().FirstOrDefault(n =>
                string.Equals(n, file, StringComparison.OrdinalIgnoreCase)
                || n.EndsWith("." + file, StringComparison.OrdinalIgnoreCase));
            if (name == null)
                throw new BTException(string.Format("No language file {0} in {1}", file, assembly.GetName().Name));

            using (Stream stream = assembly.GetManifestResourceStream(name))
            using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
            {
                return new TxtResourceManager(reader);
            }
        }
    }

    /// <summary>The texts of one language, by key.</summary>
    public class TxtResourceManager
    {
        private readonly Dictionary<string, string> _strings = new Dictionary<string, string>();

        internal TxtResourceManager(TextReader reader)
        {
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                line = line.Trim();
                int eq = line.IndexOf('=');
                if (line.Length == 0 || line.StartsWith("#") || eq <= 0)
                    continue;
                _strings[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
            }
        }

        /// <summary>Returns the text of a key, or "NOSTRING " + key when the file has none.</summary>
        public string GetString(string key)
        {
            string value;
            return _strings.TryGetValue(key, out value) ? value : "NOSTRING " + key;
        }
    }
}
