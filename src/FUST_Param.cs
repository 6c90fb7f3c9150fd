/// <summary>
/// Declares one-bit flag masks, eight byte masks covering bits 0x01 to 0x80 and sixteen ushort
/// masks covering every bit from 0x0001 to 0x8000, plus mutable status fields that start at zero. A
/// flag is read by ANDing a mask with a field of matching width, e.g. (Status_FU1 &amp; 0x08) != 0,
/// and set by ORing it in.
/// </summary>
public class FUST_Param
{
    //Fehler
    public const byte FEHLER_POWER_MODUL = 0x01;
    public const byte FEHLER_ZW_SPNG = 0x02;
    public const byte FEHLER_ELEK_TEMP = 0x04;
    public const byte FEHLER_MOTOR_TEMP = 0x08;
    public const byte FEHLER_I2T_ABSCHALTUNG = 0x10;
    public const byte FEHLER_UEBERSTROM = 0x20;
    public const byte FEHLER_GEN_BETRIEB = 0x40;
    public const byte FEHLER_MOTOR_STOPP = 0x80;

    //Fehler SM
    public const ushort FEHLER_PUFFER_UEBERLAUF = 0x0001;
    public const ushort FEHLER_CHECHSUMME = 0x0002;
    public const ushort FEHLER_UNBEKANNTER_WERT = 0x0004;
    public const ushort FEHLER_TIMEOUT_SM = 0x0008;
    public const ushort FEHLER_UNBENUTZT = 0x0010;
    public const ushort FEHLER_PWM_FREQUENZ = 0x0020;
    public const ushort FEHLER_DREHZAHL = 0x0040;
    public const ushort FEHLER_EMPFANG_SM = 0x0080;
    public const ushort FEHLER_TIMEOUT_FU1 = 0x0100;
    public const ushort FEHLER_TIMEOUT_FU2 = 0x0200;
    public const ushort FEHLER_PWM1_OFFEN = 0x0400;
    public const ushort FEHLER_PWM2_OFFEN = 0x0800;
    public const ushort FEHLER_PWM3_OFFEN = 0x1000;
    public const ushort FEHLER_FU1_75_PROZ_RPM = 0x2000;
    public const ushort FEHLER_FU2_75_PROZ_RPM = 0x4000;
    public const ushort FEHLER_SPNG_VERSORGUNG = 0x8000;

    //Param
    public ushort Drehzahl_LUEFTER_1 = 0;
    public ushort Drehzahl_LUEFTER_2 = 0;
    public byte Status_FU1 = 0;
    public byte Status_FU2 = 0;
    public ushort Status_GM = 0;
    /// <summary>
    /// A uint can hold any combination of the 16-bit masks above without truncation, e.g. 0x8001.
    /// </summary>
    public uint FU_FEHLERMELDUNG = 0;
}
