/*
 * Tests DeviceDetector against a device simulated through the DeviceTest base. The archive
 * searches should pick the highest-numbered file of each prefix. A missing hard disk folder should
 * give empty results. USB detection should depend on the active driver entries, and the module
 * version should follow the Ident key.
 */
using System.IO;
using CShared;
using Xunit;

namespace FileCopy.Tests
{
    public class DeviceDetectorTests : DeviceTest
    {
        [Fact]
        public void Search_PicksNewestArchive_AndCbOnlyWithDeviceSizeTag()
        {
            // Unit type 77 is a size that AllowedDeviceSize accepts. The CB search then takes only
            // archives with the matching bracket tag, so CB_0009 loses to CB_0002 despite its
            // higher number.
            SetValue(@"SOFTWARE\Nortevia\easyTouch\Unit", "Type", 77);
            foreach (string name in new string[] { "UPD_0001.zip", "UPD_0003.zip", "UPD_0002.zip", "SD_0010.zip", "SD_0005.zip",
                "CB_0001[06_10_mini].zip", "CB_0002[06_10_mini].zip", "CB_0009[06_20_mini].zip" })
                File.WriteAllText(Harddisk + name, "");
            DeviceDetector detector = new DeviceDetector();

            Assert.EndsWith("UPD_0003.zip", detector.searchFirmwareUpdate());
            Assert.EndsWith("SD_0010.zip", detector.searchSDUpdate());
            Assert.EndsWith("CB_0002[06_10_mini].zip", detector.searchCBUpdate());
        }

        [Fact]
        public void Search_WithoutHarddisk_FindsNothing()
        {
            // Without the Harddisk folder, the mount wait fails and every search returns "".
            Directory.Delete(Harddisk);
            DeviceDetector detector = new DeviceDetector();

            Assert.False(detector.waitForUSBDriveMount(1, 10));
            Assert.Equal("", detector.searchFirmwareUpdate());
            Assert.Equal("", detector.searchSDUpdate());
            Assert.Equal("", detector.searchCBUpdate());
        }

        [Fact]
        public void IsUSBDeviceDetected_OnlyWithMassStorageDriverInASlot()
        {
            DeviceDetector detector = new DeviceDetector();
            // A printer class driver in an active slot does not count as a USB drive.
            SetValue(@"Drivers\Active\03", "Key", @"Drivers\USB\ClientDrivers\Printer_Class\7");
            Assert.False(detector.isUSBDeviceDetected());

            PlugUsbStick();
            Assert.True(detector.isUSBDeviceDetected());
        }

        [Fact]
        public void GetTrizepsVersion_IsTrizepsVIOnlyForTrizeps6()
        {
            DeviceDetector detector = new DeviceDetector();
            SetValue("Ident", "ModulType", "Trizeps-6");
            Assert.Equal(enum_Trizeps_Version.TrizepsVI, detector.getTrizepsVersion());

            // A Trizeps-4 module type maps to TrizepsIV.
            SetValue("Ident", "ModulType", "Trizeps-4");
            Assert.Equal(enum_Trizeps_Version.TrizepsIV, detector.getTrizepsVersion());
        }
    }
}
