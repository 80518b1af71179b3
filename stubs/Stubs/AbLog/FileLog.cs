// Stand-in for the maker's logging library (AbLog): a logger that appends lines to a file,
// or writes them to the console when it has no file.
using System;
using System.IO;
using AbLog.Commons.Interfaces;

namespace AbLog.Commons
{
    public class FileLog : IAbLog
    {
        private readonly string _filePath;
        private readonly object _syncRoot = new object();

        public FileLog(string filePath = null)
        {
            _filePath = filePath;
        }

        public void Debug(string message) => Write("DEBUG", message, null);
        public void Info(string message, Exception exception = null) => Write("INFO", message, exception);
        public void Warn(string message) => Write("WARN", message, null);
        public void Error(Exception exception) => Write("ERROR", exception?.Message, exception);
        public void Error(string message, Exception exception = null) => Write("ERROR", message, exception);

        private void Write(string level, string message, Exception exception)
        {
            var line = $"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} {level} {message}" + (exception == null ? "" : Environment.NewLine + exception);
            lock (_syncRoot)
            {
                if (_filePath == null)
                {
                    Console.WriteLine(line);
                    return;
                }
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(_filePath)));
                File.AppendAllText(_filePath, line + Environment.NewLine);
            }
        }
    }
}
