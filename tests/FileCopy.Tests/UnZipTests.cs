/*
 * Tests UnZip on small archives packed on the simulated hard disk. Extract writes entries only
 * from a password-protected archive and keeps them inside the target folder. It also skips the
 * program's own file and filters sm.bin paths. CheckPassword, FindEntry and ExtractSingleFile are
 * checked for both hits and misses.
 */
using System.IO;
using Xunit;

namespace FileCopy.Tests
{
    public class UnZipTests : DeviceTest
    {
        [Fact]
        public void Extract_WritesOnlyProtectedEntriesWithinFolder_AndFlagsSharedMemory()
        {
            Form1 frm = new Form1();
            string[] files = null;
            // An archive packed without a password writes nothing, which the plain.txt assertion
            // below confirms.
            UnZip plain = new UnZip(Pack(Harddisk + "plain.zip", "", "plain.txt", "plain"), frm);
            plain.OpenStream();
            plain.Extract(@"\Flashdisk\", ref files);
            // PackEntries uses each entry name as its contents. The entries cover a path escaping
            // the folder, the program's own file name, and sm.bin files in several folders.
            UnZip unzip = new UnZip(PackEntries(Harddisk + "UPD_0002.zip", "filecopy",
                "../outside.txt", "filecopy.exe", "ecp7000/sm.bin", "ecp7001/sm.bin", "other/sm.bin",
                "other/smnew.bin", "ok.txt"), frm);
            unzip.SetPassword("filecopy");
            unzip.OpenStream();

            // Extract still returns "" for success even though several entries were skipped.
            Assert.Equal("", unzip.Extract(@"\Flashdisk\", ref files));

            Assert.False(File.Exists(Flashdisk + "plain.txt"));
            Assert.False(File.Exists("/outside.txt"));
            Assert.False(File.Exists(Flashdisk + "filecopy.exe"));
            Assert.True(File.Exists(Flashdisk + "ok.txt"));
            Assert.True(File.Exists(Flashdisk + "ecp7001/sm.bin"));
            Assert.False(File.Exists(Flashdisk + "other/sm.bin"));
            Assert.False(File.Exists(Flashdisk + "other/smnew.bin"));
            Assert.True(Program.SMUpdateExists);
            Assert.True(Program.SM2UpdateExists);
        }

        [Fact]
        public void CheckPassword_FalseForWrongPassword()
        {
            // This constructor takes the password directly, in place of SetPassword.
            UnZip unzip = new UnZip(PackEntries(Harddisk + "UPD_0002.zip", "filecopy", "fw.bin"), "wrong");
            unzip.OpenStream();

            Assert.False(unzip.CheckPassword());
        }

        [Fact]
        public void FindEntry_AndExtractSingleFile_WriteOnlyTheNamedEntry()
        {
            UnZip unzip = new UnZip(PackEntries(Harddisk + "UPD_0002.zip", "filecopy", "ok.txt", "ecp7000/sm.bin"), "filecopy");
            // The uppercase name still finds the lowercase entry, and FindEntry works without
            // OpenStream.
            Assert.True(unzip.FindEntry("ECP7000/SM.BIN", true));
            Assert.False(unzip.FindEntry("missing.bin", true));
            unzip.OpenStream();

            Assert.True(unzip.ExtractSingleFile("ecp7000/sm.bin"));
            // The stream is reset between single-file extractions.
            unzip.ResetStream();
            Assert.False(unzip.ExtractSingleFile("missing.bin"));

            Assert.Equal("ecp7000/sm.bin", File.ReadAllText(Flashdisk + "ecp7000/sm.bin"));
            Assert.False(File.Exists(Flashdisk + "ok.txt"));
        }
    }
}
