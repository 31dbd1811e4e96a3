using System;
using System.Diagnostics;
using System.IO;

namespace PriraTor.EVRARIACommon.Logs
{
    /// <summary>
    /// Trace listener writing to one log file a day in a folder ("folderName=..." in the
    /// initialize data); a new file starts with the column header ColumnHeaderFunc gives.
    /// </summary>
    public class CyclicLogTraceListener : TraceListener
    {
        private readonly object m_Lock = new object();
        private readonly string m_Folder;

        public event Func<string> ColumnHeaderFunc;

        public CyclicLogTraceListener(string initializeData)
        {
            m_Folder = ".";
            foreach (var part in initializeData.Split(';'))
            {
                var kv = part.Split(new[] { '=' }, 2);
                if (kv.Length == 2 && kv[0].Trim().Equals("folderName", StringComparison.OrdinalIgnoreCase))
                    m_Folder = kv[1].Trim();
            }
        }

        public string FileName
        {
            get { return Path.Combine(m_Folder, DateTime.Now.ToString(Definitions.StandardizedDateFormat) + ".log"); }
        }

        public override void Write(string message)
        {
            lock (m_Lock)
            {
                var file = FileName;
                if (!File.Exists(file))
                {
                    Directory.CreateDirectory(m_Folder);
                    var header = ColumnHeaderFunc;
                    if (header != null)
                        File.AppendAllText(file, header() + Environment.NewLine);
                }
                File.AppendAllText(file, message);
            }
        }

        public override void WriteLine(string message)
        {
            Write(message + Environment.NewLine);
        }
    }
}
