/*
 * Writes update log lines to UpdateLog.txt, a relative path. The constructor deletes any earlier
 * log, so each instance starts with an empty file. Open must come before writeEntry, which
 * silently drops messages while no writer is open. Close releases the writer so a later Open can
 * append again.
 */
using System.IO;

namespace FileCopy
{
    class ErrorLog
    {
        string FilePath = "UpdateLog.txt";
        StreamWriter stream = null;

        public ErrorLog()
        {
            if (File.Exists(FilePath))
                File.Delete(FilePath);
        }
        public void Open()
        {
            if (!File.Exists(FilePath))
            {
                File.Create(FilePath).Close();
            }
            
            // Reopens only when closed, appending to the lines written before.
            if( stream == null || !stream.BaseStream.CanWrite )
                this.stream = new StreamWriter(FilePath, true);
        }

        public void Close()
        {
            if (stream != null && stream.BaseStream.CanWrite)
            {
                this.stream.Close();
                this.stream = null;
            }
        }
        public void writeEntry(string message)
        {
            if (stream != null && stream.BaseStream.CanWrite)
                this.stream.WriteLine(message);
        }
        /// <summary>
        /// Writes "className;lineNumber;message", for example "UnZip;407;Invalid password".
        /// </summary>
        public void writeEntry(string message, string className, string lineNumber)
        {
            if (stream != null && stream.BaseStream.CanWrite)
                this.stream.WriteLine("{0};{1};{2}", className, lineNumber, message);
        }
    }
}
