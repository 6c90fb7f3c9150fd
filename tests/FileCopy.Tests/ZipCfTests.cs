/*
 * Checks that ZipCf, given a name without extension, writes its archive as name.zip, which UnZip
 * can then search. No file is left under the bare name.
 */
using System.IO;
using Xunit;

namespace FileCopy.Tests
{
    public class ZipCfTests : DeviceTest
    {
        [Fact]
        public void NameWithoutExtension_CreatesZipFile()
        {
            File.WriteAllText(Harddisk + "fw.bin", "new");
            ZipCf zip = new ZipCf(Harddisk + "backup");
            zip.AddFile(Harddisk + "fw.bin");
            zip.Finish();

            Assert.True(new UnZip(Harddisk + "backup.zip").FindEntry("fw.bin", false));
            Assert.False(File.Exists(Harddisk + "backup"));
        }
    }
}
