using System;
using System.IO;

namespace DrareVo
{
    public class JotDump
    {
        public enum DumpClassType
        {
            Db,
            Main,
            Itrac,
            Packet
        }

        private static readonly object fileLock = new object();

        public DumpClassType DumpClass { get; set; }

        /// <summary>
        /// Append a time-stamped line to the dump file of the class, next to the database. Never throws.
        /// </summary>
        public void Write(string aMessage)
        {
            try
            {
                string fileName = string.Format(@"{0}\DrareVo\Dump.{1}.log", Environment.GetFolderPath(
                    Environment.SpecialFolder.ApplicationData), DumpClass);
                lock (fileLock)
                {
                    File.AppendAllText(fileName, string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} {1}{2}", DateTime.Now, aMessage, Environment.NewLine));
                }
            }
            catch
            {
            }
        }
    }
}
