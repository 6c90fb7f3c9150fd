/*
 * Gives each test new Harddisk and Flashdisk folders and resets Program's two static update flags.
 * It also clears the Drivers, Ident and SOFTWARE\Nortevia keys under HKEY_LOCAL_MACHINE before and
 * after each test. Helpers write registry values and build password zips, and the assembly
 * attribute runs tests one at a time because they all share these folders, keys and flags.
 */
using System;
using System.IO;
using System.Text;
using ICSharpCode.SharpZipLib.Zip;
using Microsoft.Win32;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace FileCopy.Tests
{
    /// <summary>
    /// Lays empty \Harddisk and \Flashdisk folders for each test and removes them and the
    /// device's registry keys afterwards.
    /// </summary>
    public class DeviceTest : IDisposable
    {
        protected const string Harddisk = "/Harddisk/";
        protected const string Flashdisk = "/Flashdisk/";

        public DeviceTest()
        {
            // Clean runs first so that folders or keys left by an interrupted earlier run cannot
            // leak into this test.
            Clean();
            Directory.CreateDirectory(Harddisk);
            Directory.CreateDirectory(Flashdisk);
            // These flags are static, so without this reset a value set by one test would carry
            // into the next.
            Program.SMUpdateExists = false;
            Program.SM2UpdateExists = false;
        }

        public void Dispose()
        {
            Clean();
        }

        static void Clean()
        {
            foreach (string dir in new string[] { Harddisk, Flashdisk })
                if (Directory.Exists(dir))
                    Directory.Delete(dir, true);
            // Passing false to DeleteSubKeyTree makes a missing key no error, so Clean also works
            // when nothing was set.
            foreach (string key in new string[] { "Drivers", "Ident", @"SOFTWARE\Nortevia" })
                Registry.LocalMachine.DeleteSubKeyTree(key, false);
        }

        protected static void SetValue(string key, string name, object value)
        {
            // Registry.SetValue creates any missing keys along the path, so a test can set a deep
            // value in one call.
            Registry.SetValue(@"HKEY_LOCAL_MACHINE\" + key, name, value);
        }

        protected static void PlugUsbStick()
        {
            SetValue(@"Drivers\Active\12", "Key", @"Drivers\USB\ClientDrivers\Mass_Storage_Class\6");
        }

        /// <summary>
        /// Packs files given as name, content, name, content... with the project's ZipCf.
        /// </summary>
        protected static string Pack(string zipFile, string password, params string[] nameAndContent)
        {
            string folder = Path.Combine(Path.GetTempPath(), "filecopy-pack");
            Directory.CreateDirectory(folder);
            ZipCf zip = new ZipCf(zipFile);
            zip.SetPassword(password);
            // The array must hold an even count; with an odd one the last name has no content and
            // indexing i + 1 throws.
            for (int i = 0; i < nameAndContent.Length; i += 2)
            {
                string file = Path.Combine(folder, nameAndContent[i]);
                File.WriteAllText(file, nameAndContent[i + 1]);
                zip.AddFile(file);
            }
            zip.Finish();
            Directory.Delete(folder, true);
            return zipFile;
        }

        /// <summary>
        /// Packs entries whose names hold folders, which ZipCf cannot name; each holds its name and
        /// is stored, as zip stores small files.
        /// </summary>
        protected static string PackEntries(string zipFile, string password, params string[] names)
        {
            using (ZipOutputStream zip = new ZipOutputStream(File.Create(zipFile)))
            {
                zip.Password = password;
                foreach (string name in names)
                {
                    // Each entry is stored uncompressed and holds its own name in ASCII, so
                    // "a/b.txt" holds those seven bytes.
                    zip.PutNextEntry(new ZipEntry(name) { CompressionMethod = CompressionMethod.Stored });
                    byte[] data = Encoding.ASCII.GetBytes(name);
                    zip.Write(data, 0, data.Length);
                }
            }
            return zipFile;
        }
    }
}
