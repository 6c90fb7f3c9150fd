/*
 * Builds a zip archive by streaming whole files into a SharpZipLib output stream that the
 * constructor opens. Callers construct the object, may set a password and compression level, add
 * files one at a time, then call Finish to complete and close the archive. Every public method
 * returns false on failure instead of throwing.
 */
namespace FileCopy
{
    using System;
    using System.IO;
    using ICSharpCode.SharpZipLib.Zip;
    using ICSharpCode.SharpZipLib.Checksum;

    class ZipCf : IDisposable
    {
        private ZipOutputStream _zipStream = null;
        private string _zipFile = null;
        private Crc32 _crc = new Crc32();
        private string password = string.Empty;

        public ZipCf(string file)
        {
            try
            {
                _zipFile = file;
                // A path with no extension gets ".zip", so "backup" becomes "backup.zip", while
                // "backup.dat" is kept as given.
                if (Path.GetExtension(file).Length == 0)
                {
                    _zipFile = Path.ChangeExtension(file, ".zip");
                }

                // If creation fails, the exception is swallowed and _zipStream stays null, which
                // the setters check before use.
                _zipStream = new ZipOutputStream(File.Create(_zipFile));
            }
            catch
            {
            }
        }

        public bool SetPassword(string pwd)
        {
            password = pwd;
            // An empty password is stored in the field but not applied to the stream.
            if (pwd != "" && _zipStream != null)
            {
                _zipStream.Password = pwd;
                return true;
            }
            return false;
        }

        public bool SetCompressionLevel(int compression)
        {
            // Levels outside -1 to 9 are refused and leave the stream's level unchanged.
            if (compression >= -1 && compression <= 9 && _zipStream != null)
            {
                _zipStream.SetLevel(compression);
                return true;
            }
            return false;
        }
        public bool AddFile(string filePath)
        {
            return AddEntry(filePath);
        }

        public bool Finish()
        {
            try
            {
                _zipStream.Finish();
                _zipStream.Close();
            }
            catch
            {
                return false;
            }

            return true;
        }
        private bool AddEntry(string filePath)
        {
            try
            {
                // Only the file name is stored, so files with the same name from different folders
                // get identical entry names.
                ZipEntry e = new ZipEntry(Path.GetFileName(filePath));
                FileInfo srcFile = new FileInfo(filePath);
                e.DateTime = srcFile.LastWriteTime;
                e.ExternalFileAttributes = (int)(srcFile.Attributes);
                e.Size = srcFile.Length;
                e.CompressionMethod = CompressionMethod.Deflated;
                _zipStream.PutNextEntry(e);
                if (!WriteFileStream(filePath))
                    return false;
                return true;
            }
            catch
            {
                return false;
            }
           
        }
        private bool WriteFileStream(string file)
        {
            try
            {
                using (FileStream v_read = File.OpenRead(file))
                {
                    byte[] b_buf = new byte[1024 * 4];
                    int v_len;

                    do
                    {
                        v_len = v_read.Read(b_buf, 0, b_buf.Length);
                        // The final read returns 0, so a zero-length write happens once before the
                        // loop ends.
                        _zipStream.Write(b_buf, 0, v_len);
                    } while (v_len > 0);
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        void IDisposable.Dispose()
        {
            // Nulling the field after closing keeps a second Dispose from closing the stream
            // again.
            if (_zipStream != null)
            {
                _zipStream.Close();
                _zipStream = null;
            }
        }
    }
}
