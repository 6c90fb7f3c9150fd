/*
 * Runs the full update on a simulated device and checks files, window list and log. The newest UPD
 * archive is extracted and an older one ignored, an SD archive packed with another password is
 * skipped, and nothing is written without a USB stick.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace FileCopy.Tests
{
    public class ProgramTests : DeviceTest
    {
        [Fact]
        public void RunUpdate_UnpacksNewestArchive_SkipsWrongPassword_AppliesDeleteList()
        {
            PlugUsbStick();
            SetValue("Ident", "ModulType", "Trizeps-6");
            // Pack takes the archive path and password, followed by alternating entry names and
            // contents.
            Pack(Harddisk + "UPD_0001.zip", "filecopy", "old.bin", "old");
            Pack(Harddisk + "UPD_0002.zip", "filecopy", "update.txt", "Release 2\nFixes the pump", "delete.txt", "\\old.txt", "fw.bin", "new");
            Pack(Harddisk + "SD_0003.zip", "wrong", "sd.bin", "other");
            File.WriteAllText(Flashdisk + "sd.bin", "keep");
            // The test expects the delete list entry \old.txt to resolve to this file beside the
            // test assembly.
            string listed = Path.GetDirectoryName(typeof(Program).Assembly.Location) + "/old.txt";
            File.WriteAllText(listed, "old");

            Form1 frm = new Form1();
            Program.RunUpdate(frm);

            Assert.Equal("new", File.ReadAllText(Flashdisk + "fw.bin"));
            Assert.False(File.Exists(Flashdisk + "old.bin"));
            Assert.Equal("keep", File.ReadAllText(Flashdisk + "sd.bin"));
            Assert.False(File.Exists(listed));
            Assert.Contains("Fixes the pump", frm.listBox.Items.Cast<string>());
            string[] log = File.ReadAllLines("UpdateLog.txt");
            Assert.Equal("Module: TrizepsVI, device size: No", log[0]);
            Assert.EndsWith("UPD_0002.zip: extracted, 4 files", log[1]);
            Assert.StartsWith("Deleted ", log[2]);
            // The wrong-password line comes after the UPD lines because the firmware archive is
            // handled before the SD one.
            Assert.StartsWith("Wrong password: ", log[3]);
        }

        [Fact]
        public void RunUpdate_WithoutUsbStick_ExtractsNothing()
        {
            Pack(Harddisk + "UPD_0002.zip", "filecopy", "fw.bin", "new");

            Form1 frm = new Form1();
            Program.RunUpdate(frm);

            Assert.Empty(Directory.GetFileSystemEntries(Flashdisk));
            Assert.Equal("No USB drive found", frm.listBox.Items[0]);
        }
    }
}
