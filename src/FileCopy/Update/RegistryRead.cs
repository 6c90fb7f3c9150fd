/*
 * Reads the device size code from the "Type" registry value and checks it against the sizes this
 * updater accepts. GetDeviceSize converts the value with Convert.ToByte and casts it to
 * bGeraetegroesse, so a missing key or value gives 0, No. A value above 255 makes Convert.ToByte
 * throw, which is not caught here. A byte with no member name becomes an unnamed enum value, which
 * AllowedDeviceSize rejects.
 */
using Microsoft.Win32;

namespace FileCopy.Update
{
    class RegistryRead
    {
        /// <summary>
        /// For example, 8 (GROESSE_06_06) is accepted, 1 (GROESSE_06_10) is not, and 84
        /// (GROESSE_04_06_MINI) is not.
        /// </summary>
        public bool AllowedDeviceSize()
        {
            switch (GetDeviceSize())
            {
                case bGeraetegroesse.No:
                case bGeraetegroesse.GROESSE_06_06:
                case bGeraetegroesse.GROESSE_06_08:
                case bGeraetegroesse.GROESSE_06_06_2IN1:
                case bGeraetegroesse.GROESSE_06_10_MINI:
                case bGeraetegroesse.GROESSE_06_20_MINI:
                case bGeraetegroesse.GROESSE_10_10_MINI:
                case bGeraetegroesse.GROESSE_06_10_2IN1:
                    return true;
            }
            return false;
        }
        public enum bGeraetegroesse
        {
            No = 0,
            GROESSE_06_10 = 1,
            GROESSE_06_20 = 2,
            GROESSE_10_10 = 3,
            GROESSE_10_20 = 4,
            GROESSE_12_20 = 5,
            GROESSE_20_10 = 6,
            GROESSE_20_20 = 7,
            GROESSE_06_06 = 8,
            GROESSE_06_08 = 9,
            GROESSE_06_06_2IN1  = 75,
            GROESSE_06_10_MINI = 77,
            GROESSE_06_20_MINI = 78,
            GROESSE_10_10_MINI = 80,
            GROESSE_06_10_2IN1  = 82,
            GROESSE_04_06_MINI  = 84,
        }

        public bGeraetegroesse GetDeviceSize()
        {
            return (RegistryRead.bGeraetegroesse)System.Convert.ToByte( Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Nortevia\easyTouch\Unit\", "Type", 0) );
        }
    }
}
