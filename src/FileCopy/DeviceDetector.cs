/*
 * Detects a USB mass-storage driver and the module type in the registry, waits for the \Harddisk
 * folder to appear, and picks the newest update archive on it. The three search methods share one
 * pattern. Each lists the files in \Harddisk and keeps names with its prefix and a .zip extension.
 * It reads the four characters after the prefix as a number and returns the full path of the
 * highest one. It returns "" when no file is above zero or the folder cannot be read.
 * searchCBUpdate also requires a device-size tag, which it builds from RegistryRead.
 */
using System;
using System.IO;
using Microsoft.Win32;
using CShared;

namespace FileCopy
{
    class DeviceDetector
    {
        /// <summary>
        /// Walks the numbered keys under Drivers\Active from 1 to 200 and returns true at the first
        /// whose "Key" value ends with the mass-storage client driver path ending in 6. Otherwise
        /// it returns false after all 200.
        /// </summary>
        public bool isUSBDeviceDetected()
        {

            string ukey = String.Empty;
            int i = 1;
            while (i <= 200)
            {
                try
                {
                    // "D2" pads to at least two digits, so 5 becomes "05" and 150 stays "150". A
                    // missing key gives null, which the empty check below skips.
                    ukey = Registry.GetValue(@"HKEY_LOCAL_MACHINE\Drivers\Active\" + i.ToString("D2"), "Key", "") as string;
                }
                catch { }

                if (!String.IsNullOrEmpty(ukey))
                    if (ukey.EndsWith(@"USB\ClientDrivers\Mass_Storage_Class\6"))
                    {
                        return true;
                    }
                i++;
            }

            return false;
        }

        /// <summary>
        /// Returns TrizepsVI only when ModulType is exactly "Trizeps-6". Any other text, a missing
        /// value or a registry error gives TrizepsIV.
        /// </summary>
        public enum_Trizeps_Version getTrizepsVersion()
        {
            try
            {
                if (Registry.GetValue(@"HKEY_LOCAL_MACHINE\Ident", "ModulType", "") as string == "Trizeps-6")
                {
                    return enum_Trizeps_Version.TrizepsVI;
                }
            }
            catch { }
            return enum_Trizeps_Version.TrizepsIV;
        }

        /// <summary>
        /// Checks loops + 1 times and sleeps after each failed check, including the last. For
        /// example, loops 10 and interval 500 make 11 checks and wait up to about 5.5 s before
        /// returning false.
        /// </summary>
        public bool waitForUSBDriveMount(int loops, int intervalMilliSeconds)
        {
            for (int i = loops; i >= 0; i--)
            {
                if (Directory.Exists(@"\Harddisk"))
                    return true;
                System.Threading.Thread.Sleep(intervalMilliSeconds);
            }
            return false;
        }

        public string searchSDUpdate()
        {
            string filename = @"SD_";
            string path = @"\Harddisk";

            DirectoryInfo dir = new DirectoryInfo(path);
            FileInfo[] fi;
            string result = "";

            // "0000" converts to 0, so only a version above zero is picked. Among equal versions
            // the first file listed is kept.
            string version = "0000"; //no update aviable

            try
            {
                // If \Harddisk is missing, GetFiles throws and the empty catch below makes the
                // method return "".
                fi = dir.GetFiles();


                foreach (FileInfo f in fi)
                {
                    if (f.Name.StartsWith(filename)
                         && f.Extension.ToLower() == ".zip")
                    {
                        // The four characters after the prefix are read as a version. For example,
                        // "SD_0123_x.zip" gives 123. A name whose four characters are not a number
                        // is passed over.
                        string tmpversion = f.Name.Substring(filename.Length, 4);

                        // version holds the best four-character string so far and is converted
                        // again on each comparison. For example, SD_0007 and SD_0012 end with
                        // SD_0012.
                        if (Int32.TryParse(tmpversion, out int tmpnumber) && Convert.ToInt32(version) < tmpnumber)
                        {
                            version = tmpversion;
                            result = f.FullName;
                        }
                    }
                }
            }
            catch
            { }
            return result;
        }

        public string searchCBUpdate()
        {
            String filename = "CB_";
            String path = @"\Harddisk";

            DirectoryInfo dir = new DirectoryInfo(path);
            FileInfo[] fi;
            String result = "";

            String version = "0000"; //no update aviable
            String tmpversion;
            string devicesize = "";

            // Reads the device size from the registry, which decides which CB_ archives match.
            FileCopy.Update.RegistryRead rread = new FileCopy.Update.RegistryRead();
            // For size GROESSE_06_10_MINI this gives "[06_10_mini]", so names must end in
            // "[06_10_mini].zip". The EndsWith check is case-sensitive.
            devicesize = ("[" + rread.GetDeviceSize().ToString().Replace("GROESSE_", "") + "]").ToLower();

            try
            {
                fi = dir.GetFiles();


                foreach (FileInfo f in fi)
                {
                    // An archive for another size is skipped even when its version is higher.
                    if (f.Name.StartsWith(filename)
                         && f.Extension.ToLower() == ".zip"
                         && f.Name.EndsWith(devicesize + ".zip")
                        )
                    {
                        tmpversion = f.Name.Substring(filename.Length, 4);

                        if (Int32.TryParse(tmpversion, out int tmpnumber) && Convert.ToInt32(version) < tmpnumber)
                        {
                            version = tmpversion;
                            result = f.FullName;
                        }
                    }
                }
            }
            catch
            { }
            return result;
        }

        /// <summary>
        /// Same selection with the prefix "UPD_". For example, UPD_0003.zip and UPD_0010.zip give
        /// the path of UPD_0010.zip.
        /// </summary>
        public string searchFirmwareUpdate()
        {
            String filename = "UPD_";
            String path = @"\Harddisk";

            DirectoryInfo dir = new DirectoryInfo(path);
            FileInfo[] fi;
            String result = "";

            String version = "0000"; //no update aviable
            String tmpversion;

            try
            {
                fi = dir.GetFiles();


                foreach (FileInfo f in fi)
                {
                    if (f.Name.StartsWith(filename)
                         && f.Extension.ToLower() == ".zip")
                    {
                        tmpversion = f.Name.Substring(filename.Length, 4);

                        if (Int32.TryParse(tmpversion, out int tmpnumber) && Convert.ToInt32(version) < tmpnumber)
                        {
                            version = tmpversion;
                            result = f.FullName;
                        }
                    }
                }
            }
            catch
            { }
            return result;
        }

    }
}
