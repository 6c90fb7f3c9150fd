/*
 * Runs one update pass at startup. Main shows the window and calls RunUpdate before
 * Application.Run starts the message loop, so the whole update runs synchronously first. RunUpdate
 * opens the log and checks for a USB drive. It then handles each archive that the three searches
 * return: it checks the fixed password, shows update.txt, extracts to \Flashdisk\ and deletes the
 * paths listed in delete.txt. Report sends messages to both the window list and the log.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace FileCopy
{
    static class Program
    {
        /// <summary>
        /// The program's own file name. Extract skips it under \Flashdisk\, as the running program
        /// cannot overwrite itself.
        /// </summary>
        public static string updName = "filecopy.exe";
        public static bool SMUpdateExists = false;
        public static bool SM2UpdateExists = false;

        /// <summary>
        /// Every update archive is packed with this password.
        /// </summary>
        const string password = "filecopy";

        [STAThread]
        static void Main()
        {
            Form1 frm = new Form1();
            frm.Show();
            RunUpdate(frm);
            Application.Run(frm);
        }

        /// <summary>
        /// Unpacks the newest UPD_, SD_ and CB_ archives of the USB drive to the flash disk,
        /// applies their delete lists and logs each step.
        /// </summary>
        internal static void RunUpdate(Form1 frm)
        {
            ErrorLog log = new ErrorLog();
            log.Open();
            DeviceDetector detector = new DeviceDetector();
            log.writeEntry("Module: " + detector.getTrizepsVersion() + ", device size: " + new Update.RegistryRead().GetDeviceSize());

            // The mount wait runs only once a USB device is detected; if either check fails, the
            // run ends before any archive search.
            if (!detector.isUSBDeviceDetected() || !detector.waitForUSBDriveMount(10, 500))
            {
                Report(frm, log, "No USB drive found");
                log.Close();
                return;
            }

            bool found = false;
            // Archives are handled in firmware, SD, CB order, and a search returns "" when it
            // finds nothing.
            foreach (string file in new string[] { detector.searchFirmwareUpdate(), detector.searchSDUpdate(), detector.searchCBUpdate() })
            {
                if (file == "")
                    continue;
                found = true;

                UnZip unzip = new UnZip(file, frm);
                unzip.SetPassword(password);
                unzip.OpenStream();
                // A wrong password skips only this archive, leaving its files unextracted; the
                // remaining archives are still processed.
                if (!unzip.CheckPassword())
                {
                    Report(frm, log, "Wrong password: " + file);
                    unzip.Finish();
                    continue;
                }

                // Each pass that follows (showing update.txt, full extraction, reading the delete
                // list) starts from a reset stream, since the password check also reads it.
                unzip.ResetStream();
                unzip.ShowAndExtract("update.txt", true);
                unzip.ResetStream();
                string[] files = null;
                string result = unzip.Extract(@"\Flashdisk\", ref files);
                // An empty result means success; any other text is logged in its place.
                log.writeEntry(file + ": " + (result == "" ? "extracted" : result) + ", " + unzip.extractedFileCount + " files");

                unzip.ResetStream();
                // Listed paths that do not exist are skipped without a log entry.
                foreach (string path in unzip.ReadDeleteFile("delete.txt"))
                {
                    if (File.Exists(path))
                    {
                        File.Delete(path);
                        log.writeEntry("Deleted " + path);
                    }
                }
                unzip.Finish();
            }

            // found is set by any non-empty search result, even one with a wrong password, so this
            // message appears only when all three searches come back empty.
            if (!found)
                Report(frm, log, "No update found");
            log.Close();
        }

        static void Report(Form1 frm, ErrorLog log, string message)
        {
            frm.listBox.Items.Add(message);
            log.writeEntry(message);
        }
    }
}
