/*
 * A small stand-in for the maker's shared library (calravia.common), written from the calls the
 * reader GUI makes: a plain text log, one timestamped line a call, in <folder>/<appName>.log.
 */
using System;
using System.Globalization;
using System.IO;

namespace calravia.common.Logging
{
    /// <summary>
    /// Appends lines to an application's log file; level 0 writes nothing, 1 (or more) writes.
    /// </summary>
    public class Logger
    {
        private readonly string _folder;
        private readonly string _file;
        private readonly int _level;

        /// <summary>
        /// Creates a logger writing to <paramref name="folder"/>/<paramref name="appName"/>.log.
        /// </summary>
        public Logger(string folder, string appName, int level)
        {
            _folder = folder;
            _file = Path.Combine(folder, appName + ".log");
            _level = level;
        }

        /// <summary>Appends one timestamped line, creating the folder when needed.</summary>
        public void Log(string text)
        {
            if (_level <= 0)
                return;
            Directory.CreateDirectory(_folder);
            string stamp = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
            File.AppendAllText(_file, stamp + " " + text + Environment.NewLine);
        }

        /// <summary>Appends one timestamped line made with string.Format.</summary>
        public void Log(string format, params object[] args)
        {
            Log(string.Format(format, args));
        }
    }
}
