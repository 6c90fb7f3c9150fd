using FileCopy.Update;
using Xunit;

namespace FileCopy.Tests
{
    public class RegistryReadTests : DeviceTest
    {
        [Fact]
        public void AllowedDeviceSize_OnlyForListedSizes()
        {
            RegistryRead registry = new RegistryRead();
            // 77 is accepted and 1 rejected as the Unit Type value.
            SetValue(@"SOFTWARE\Nortevia\easyTouch\Unit", "Type", 77);
            Assert.True(registry.AllowedDeviceSize());

            SetValue(@"SOFTWARE\Nortevia\easyTouch\Unit", "Type", 1);
            Assert.False(registry.AllowedDeviceSize());
        }
    }
}
