/*
 * Extracts password-protected entries from a zip archive with SharpZipLib and reports progress on
 * Form1's progress bar and list box. SetZipFilePath stores the archive path and counts its entries
 * with ZipFile. OpenStream or OpenNewStream then open a forward-only ZipInputStream, which the
 * extraction methods read entry by entry up to that count. Reading consumes entries, so after
 * CheckPassword or any extraction the stream must be reopened with ResetStream before the next
 * pass. The password is kept in a field and applied again to every new stream.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Threading;
using ICSharpCode.SharpZipLib.Zip;

namespace FileCopy
{
    class UnZip : IDisposable
    {
        
        /// <summary>
        /// Shared by all read methods; each GetNextEntry call moves it forward for every later
        /// caller.
        /// </summary>
        private ZipInputStream _zipStream = null;
        /// <summary>
        /// ShowAndExtract, ReadDeleteFile and Extract use its progressBar and listBox, so the
        /// instance must be built with a form before those are called.
        /// </summary>
        private Form1 _frm = null;
        private String _zipFile = "";

        /// <summary>
        /// Raised by ExtractFile for each file it creates. It is never reset here, so it adds up
        /// across calls.
        /// </summary>
        public int extractedFileCount = 0;
        private String password = String.Empty;

        /// <summary>
        /// Stays 0 when the path was rejected, so every entry loop then runs zero times.
        /// </summary>
        private long _zipFileCount = 0;

        //Konstruktoren ===============================================================================
        public UnZip()
        {
        }
        public UnZip(Form1 frm)
        {
            _frm = frm;
        }
        /// <summary>
        /// A missing file leaves the path empty and the entry count at 0.
        /// </summary>
        public UnZip(string file, Form1 frm)
        {
            _frm = frm;
            SetZipFilePath(file);
        }
        /// <summary>
        /// The password is stored now and applied once a stream is opened.
        /// </summary>
        public UnZip(string file, string password)
        {
            SetZipFilePath(file);
            SetPassword(password);
        }
        public UnZip(string file)
        {
            SetZipFilePath(file);
        }

        //Ende der Konstruktoren ======================================================================

        public bool SetZipInputStream(ZipInputStream stream)
        {
            // A null or unreadable stream is refused and the current one is kept.
            if (stream != null && stream.CanRead)
            {
                if (_zipStream != null && _zipStream.CanRead)
                    _zipStream.Close();
                this._zipStream = stream;
                // Copies the stored password onto the new stream.
                SetPassword(password);
                return true;
            }
            else
                return false;
        }

        public void OpenNewStream(string path)
        {
            if (_zipStream != null && _zipStream.CanRead)
                _zipStream.Close();
            // File.OpenRead throws on a missing or empty path, and nothing here catches it.
            _zipStream = new ZipInputStream(File.OpenRead(path));
            SetPassword(password);
            Thread.Sleep(200);
        }
        public void Close()
        {
            if (_zipStream != null && _zipStream.CanRead) 
                _zipStream.Close();     
 
        }
        /// <summary>
        /// Reopens the archive at its first entry. This is needed after any pass that consumed
        /// entries.
        /// </summary>
        public void ResetStream()
        {
            OpenNewStream(_zipFile);
        }
        /// <summary>
        /// A stream that is still readable is kept at its current position and not rewound.
        /// </summary>
        public void OpenStream()
        {
            if (_zipStream != null && _zipStream.CanRead)
                return;
            
            OpenNewStream(_zipFile);
        }
        public bool SetZipFilePath(string filePath)
        {
            if (!String.IsNullOrEmpty(filePath))
            {
                if (File.Exists(filePath))
                {
                    this._zipFile = filePath;
                    // The entry count comes from the archive's central directory and includes
                    // folder entries, so it matches the number of GetNextEntry calls made per
                    // pass.
                    ZipFile zipTemp = new ZipFile(_zipFile);
                    _zipFileCount = zipTemp.Count;
                    zipTemp.Close();
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// A null or empty password leaves the stored one unchanged and returns false. It returns
        /// true only when a stream exists to take the password.
        /// </summary>
        public bool SetPassword(String pwd)
        {
            if (!String.IsNullOrEmpty(pwd))
            {
                this.password = pwd;
                if (pwd != ""
                    && _zipStream != null)
                {
                    this._zipStream.Password = pwd;
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Walks the entries until it finds the encrypted one named exactly filename, then writes
        /// it to \Flashdisk\ and returns true. With extractWithShowing, its lines are added to the
        /// list box and the loop stops. Without it, the loop reads on through the rest of the
        /// entries. A plain (unencrypted) entry with that name is ignored. The progress bar is
        /// reset here but not advanced.
        /// </summary>
        public bool ShowAndExtract(string filename, bool extractWithShowing)
        {
            bool ret = false;

            _frm.progressBar.Maximum = (int)_zipFileCount;
            _frm.progressBar.Minimum = 0;
            _frm.progressBar.Value = 0;

            ZipEntry entry = null;
            string extractFailed = "";

            if (_zipStream.CanRead)
            {
                for (int i = 0; i < _zipFileCount; i++)
                {
                    entry = _zipStream.GetNextEntry();
                    if (entry.Name == filename
                        && entry.IsCrypted)
                    {
                        extractFailed = ExtractFile(@"\Flashdisk\" + entry.Name); //update file should always be put on the flash disk
                        if (extractFailed == "")
                        {
                            ret = true;
                            if (extractWithShowing)
                            {
                                try
                                {
                                    // Open the stream and read it back.
                                    using (StreamReader sr = new StreamReader(@"\Flashdisk\" + entry.Name))
                                    {
                                        string line;
                                        while ((line = sr.ReadLine()) != null)
                                        {
                                            //add line to the listBox
                                            _frm.listBox.Items.Add(line);
                                        }
                                    }
                                }
                                catch
                                {

                                }
                                _frm.Update();
                                break;
                            }
                        }
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Finds and extracts the encrypted entry named filename like ShowAndExtract. Each line of
        /// it becomes a path prefixed by the folder of the running assembly. GetDirectoryName adds
        /// no trailing separator, so lines should start with one. For example, folder
        /// "\Flashdisk\App" and line "\old.dll" give "\Flashdisk\App\old.dll". If the entry is
        /// missing, not encrypted or fails to extract, the list is empty.
        /// </summary>
        internal ArrayList ReadDeleteFile(string filename)
        {
            ArrayList result = new ArrayList();

            _frm.progressBar.Maximum = (int)_zipFileCount;
            _frm.progressBar.Minimum = 0;
            _frm.progressBar.Value = 0;
            ZipEntry entry = null;
            string extractFailed = "";

            if (_zipStream.CanRead)
            {
                for (int i = 0; i < _zipFileCount; i++)
                {
                    entry = _zipStream.GetNextEntry();
                    if (entry.Name == filename
                        && entry.IsCrypted)
                    {
                        extractFailed = ExtractFile(@"\Flashdisk\" + entry.Name); //update file should always be put on the flash disk
                        if (extractFailed == "")
                        {
                            try
                            {
                                // Open the stream and read it back.
                                using (StreamReader sr = new StreamReader(@"\Flashdisk\" + entry.Name))
                                {
                                    string line;
                                    while ((line = sr.ReadLine()) != null)
                                    {
                                        result.Add(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + line);
                                    }
                                }
                            }
                            catch
                            {

                            }
                            _frm.Update();
                            break;
                        }
                    }
                }
            }
            return result;

        }

        /// <summary>
        /// Reads the stream from its current position for up to _zipFileCount entries. Each entry
        /// name is listed and the bar advances, and each allowed encrypted entry is written under
        /// extractPath. It returns "" or the first error message.
        /// </summary>
        public string Extract(string extractPath, ref string[] extractedFiles)
        {
            string[] nameParts;
            bool fileIsSM = false;
            bool fileIsSMNEW = false;
            bool fileIsSM2 = false;
            bool fileIsSMNEW2 = false;
            string fullPath = string.Empty;
            _frm.progressBar.Maximum = (int)_zipFileCount;
            _frm.progressBar.Minimum = 0;
            _frm.progressBar.Value = 0;

            ZipEntry entry = null;
            string extractFailed = "";
            for (int i = 0; i < _zipFileCount; i++)
            {
                fileIsSM = false;
                fileIsSMNEW = false;
                fileIsSM2 = false;
                fileIsSMNEW2 = false;

                entry = _zipStream.GetNextEntry();

                // The last part is the bare file name, used to spot sm.bin and smnew.bin in any
                // folder.
                nameParts = entry.Name.Split('/');
                //beware as long as we have no real shared memory device we do NOT update the shared memory!
                //having this update anyway can corrupt our protection devices as we will not find the sm again
                //after we overwrote it with the standard software. !!

                if (extractPath == @"\Flashdisk\" && entry.Name.ToLower() == "ecp7000/sm.bin")
                {
                    // Under \Flashdisk\, ecp7000/sm.bin is recorded in Program.SMUpdateExists and
                    // left unflagged. An sm.bin in any other folder sets the flag.
                    fileIsSM = false;
                    Program.SMUpdateExists = true;
                }
                else if (extractPath == @"\Flashdisk\" && nameParts[nameParts.Length - 1].ToLower() == "sm.bin")
                {
                    fileIsSM = true;
                }

                // For example, ecp7000/sm.bin gives fileIsSM false and fileIsSM2 true. It is still
                // written, because only both flags together block it. other/sm.bin sets both and
                // is skipped.
                if (extractPath == @"\Flashdisk\" && entry.Name.ToLower() == "ecp7001/sm.bin")
                {
                    fileIsSM2 = false;
                    Program.SM2UpdateExists = true;
                }
                else if (extractPath == @"\Flashdisk\" && nameParts[nameParts.Length - 1].ToLower() == "sm.bin")
                {
                    fileIsSM2 = true;
                }

                // Unlike sm.bin, an smnew.bin in ecp7000 or ecp7001 sets no flag on Program.
                if (extractPath == @"\Flashdisk\" && entry.Name.ToLower() == "ecp7000/smnew.bin")
                {
                    fileIsSMNEW = false;
                }
                else if (extractPath == @"\Flashdisk\" && nameParts[nameParts.Length - 1].ToLower() == "smnew.bin")
                {
                    fileIsSMNEW = true;
                }
                if (extractPath == @"\Flashdisk\" && entry.Name.ToLower() == "ecp7001/smnew.bin")
                {
                    fileIsSMNEW2 = false;
                }
                else if (extractPath == @"\Flashdisk\" && nameParts[nameParts.Length - 1].ToLower() == "smnew.bin")
                {
                    fileIsSMNEW2 = true;
                }
                //update the progressbar
                _frm.listBox.Items.Add(extractPath + entry.Name);
                // Selects the newest line, one per entry, before its data is read.
                _frm.listBox.SelectedItem = _frm.listBox.Items[_frm.listBox.Items.Count - 1];
                // Rises by one per entry and reaches the maximum, _zipFileCount, on the last
                // entry.
                _frm.progressBar.Value += 1;
                // Repaints the form so the list and bar change while this loop is still running.
                _frm.Update();

                // Entries with a ".." path part are listed and counted but not written.
                if (!IsEntryNameWithinFolder(entry.Name))
                    continue;

                // Only protected entries are written, and sm.bin or smnew.bin only from ecp7000 or
                // ecp7001. extractFailed keeps its last value across entries, so one failure stops
                // the loop.
                if (entry.IsCrypted && !(fileIsSM && fileIsSM2) && !(fileIsSMNEW && fileIsSMNEW2))
                    extractFailed = ExtractFile(extractPath + entry.Name);

                // Built for every entry, including entries that were skipped.
                fullPath = extractPath + entry.Name;

                if (extractFailed != "")
                {
                    break;
                }

                // Removes the read-only flag on the written file. This also runs for a skipped
                // entry whose path already exists on disk.
                if (File.Exists(fullPath) || Directory.Exists(fullPath))
                {
                    FileInfo fi = new FileInfo(fullPath);
                    fi.Attributes = fi.Attributes & ~FileAttributes.ReadOnly;
                    fi.Refresh();
                }
            }

            return extractFailed;
        }

        /// <summary>
        /// Returns false only when closing the stream throws.
        /// </summary>
        public bool Finish()
        {
            try
            {
                this._zipStream.Close();
            }
            catch
            {
                return false;
            }
            return true;
        }

        public ZipInputStream getZipInputStream()
        {
            return _zipStream;
        }

        /// <summary>
        /// Splits the name at '/' and '\' and rejects it if any trimmed part is exactly "..". For
        /// example, "a/../b.txt" gives false and "a/..b/c" gives true. null gives false.
        /// </summary>
        private static bool IsEntryNameWithinFolder(string name)
        {
            if (name == null)
                return false;
            foreach (string part in name.Split('/', '\\'))
            {
                if (part.Trim() == "..")
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Writes the data of the entry just returned by GetNextEntry to filePath. It returns "" on
        /// success, "Invalid file name" for an empty path, or the exception message. A path
        /// matching \flashdisk\ plus Program.updName is not read or written and counts as success.
        /// </summary>
        private string ExtractFile(string filePath)
        {
            FileStream streamWriter = null;
            byte[] data = new byte[2048];
            int size = 2048;
            try
            {
                if (filePath != string.Empty && filePath.ToLower() != @"\flashdisk\"+Program.updName)//we want to skip this file! it must be removed 
                {
                    if (File.Exists(filePath))
                        File.Delete(filePath);

                    // The file and its folder are created on the first read. An entry whose name
                    // ends in '/' is a folder and is created as a directory.
                    while (true)
                    {
                        // Read returns 0 at the end of the current entry, not at the end of the
                        // archive.
                        size = _zipStream.Read(data, 0, data.Length);
                        if (size > 0 || (streamWriter == null && !filePath.EndsWith("/")))
                        {
                            if (streamWriter == null)
                            {
                                try
                                {
                                    // Only '/' is searched for. "\Flashdisk\ecp7000/sm.bin" gives
                                    // "\Flashdisk\ecp7000". A path with no '/' makes Substring
                                    // throw, and the empty catch swallows it, so no folder is
                                    // created.
                                    string directory = filePath.Substring(0, filePath.LastIndexOf('/'));
                                    if (!Directory.Exists(directory))
                                        Directory.CreateDirectory(directory);
                                }
                                catch
                                {
                                }
                                streamWriter = File.Create(filePath);
                                extractedFileCount++;
                            }
                            streamWriter.Write(data, 0, size);
                        }
                        else
                        {
                            // Reached when nothing was read and the name ends in '/', so the path
                            // becomes a directory.
                            if (streamWriter == null)
                            {
                                if (!Directory.Exists(filePath))
                                    Directory.CreateDirectory(filePath);
                                break;
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                    return "";
                }
                else if (filePath == string.Empty)
                    return "Invalid file name";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
            finally
            {
                // Runs on every exit, including a thrown error, so the output file is always
                // released.
                if (streamWriter != null)
                    streamWriter.Close();
            }
            // Reached only for the skipped update file.
            return "";
        }

        /// <summary>
        /// Opens the archive separately through ZipFile, so the position of the shared input stream
        /// is not changed. An empty name gives false.
        /// </summary>
        public bool FindEntry(string fileName, bool ignoreCase)
        {
            if (!string.IsNullOrEmpty(fileName))
            {
                using (ZipFile zipTemp = new ZipFile(_zipFile))
                    return zipTemp.FindEntry(fileName, ignoreCase) > -1;
            }
            return false;
        }

        /// <summary>
        /// Reads from the current stream position and writes to \Flashdisk\ through ExtractOneFile.
        /// It does not touch the form or extractedFileCount, and it needs a reset stream if earlier
        /// entries were already consumed.
        /// </summary>
        public bool ExtractSingleFile(string fileName)
        {
            ZipEntry entry = null;
            for (int i = 0; i < _zipFileCount; i++)
            {
                entry = _zipStream.GetNextEntry();
                // The name comparison ignores case. The method returns false when no entry
                // matched or the file could not be written.
                if (entry.Name.ToLower() == fileName.ToLower()
                    && entry.IsCrypted
                    && IsEntryNameWithinFolder(entry.Name))
                {
                    return ExtractOneFile(@"\Flashdisk\" + entry.Name, _zipStream) == "";
                }
            }
            return false;
        }

        /// <summary>
        /// Writes the current entry of the given stream to filePath. Unlike ExtractFile, it uses a
        /// 4096-byte buffer, skips no update file, counts nothing, and also accepts '\' when
        /// finding the folder.
        /// </summary>
        public static string ExtractOneFile(string filePath, ZipInputStream zipStream)
        {
            FileStream streamWriter = null;
            byte[] data = new byte[4096];
            int size = 4096;
            try
            {
                if (filePath != string.Empty)
                {
                    if (File.Exists(filePath))
                        File.Delete(filePath);
                    while (true)
                    {
                        size = zipStream.Read(data, 0, data.Length);
                        if (size > 0 || (streamWriter == null && !filePath.EndsWith("/")))
                        {
                            if (streamWriter == null)
                            {
                                try
                                {
                                    // The parent folder is cut at the last '\' or '/'.
                                    string directory = filePath.Substring(0, filePath.LastIndexOfAny(new char[] { '\\', '/' }));
                                    // For example, "\Flashdisk\cfg.txt" gives "\Flashdisk", which
                                    // is created if it does not exist.
                                    if (!Directory.Exists(directory))
                                        Directory.CreateDirectory(directory);
                                }
                                catch
                                { }
                                streamWriter = File.Create(filePath);
                            }
                            streamWriter.Write(data, 0, size);
                        }
                        else
                        {
                            if (streamWriter == null)
                            {
                                if (!Directory.Exists(filePath))
                                    Directory.CreateDirectory(filePath);
                                break;
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                    return "";
                }
                else
                    return "Invalid file name";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
            finally
            {
                if (streamWriter != null)
                    streamWriter.Close();
            }
        }
        /// <summary>
        /// Reads the first byte of two entries, which checks their password, so it consumes them
        /// and the stream must be reset before extracting.
        /// Only the "Invalid password" message counts as a wrong password; any other failure still
        /// returns true.
        /// </summary>
        public bool CheckPassword()
        {
            ZipEntry entry;
            try
            {
                // Each ReadByte makes the stream decrypt the start of an entry, which is where a
                // wrong password shows up.
                entry = _zipStream.GetNextEntry();
                _zipStream.ReadByte();
                entry = _zipStream.GetNextEntry();
                _zipStream.ReadByte();

            }
            catch (Exception ex)
            {
                if (ex.Message == "Invalid password")
                    return false;
            }
            return true;
        }
        // dispose public methods                           
        void IDisposable.Dispose()
        {
            // Clearing the field makes Close skip the stream and makes OpenStream open a new one.
            if (_zipStream != null)
            {
                _zipStream.Close();
                _zipStream = null;
            }
        }
    }
}
