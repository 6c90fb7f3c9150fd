/// <summary>
/// Defines byte command constants and public byte fields with preset defaults, all of which any
/// holder of an instance can read and overwrite.
/// </summary>
public class FUGO_Param
{
    //Befehle
    public const byte START_FU = 0x01;
    /// <summary>
    /// Distinct bit from START_FU, while 0x80 sits on the high bit, so it can be combined by OR
    /// without overlap, e.g. 0x01 | 0x80 = 0x81.
    /// </summary>
    public const byte STOPP_FU = 0x02;
    public const byte LAUFRICHTUNG_FU_LINKS = 0x80;
    /// <summary>
    /// Same value as START_FU, so the byte alone cannot tell them apart.
    /// </summary>
    public const byte RESET_ERROR = 0x01;
    
    
    //Param
    public byte FU_Drehzahl_Langsam_06_10 = 13;
    public byte FU_Drehzahl_Langsam_06_20 = 13;
    public byte FU_Drehzahl_Langsam_10_10 = 13;
    public byte FU_Drehzahl_Langsam_10_20 = 13;
    public byte FU_Drehzahl_Langsam_12_20 = 13;
    public byte FU_Drehzahl_Langsam_20_10 = 13;
    public byte FU_Drehzahl_Langsam_20_20 = 13;

    /// <summary>
    /// Defaults are 30 for the first and 26 for the rest, against 13 for every field above; byte
    /// caps each at 255.
    /// </summary>
    public byte FU_DREHZAHL_Schnell_06_10 = 30;
    public byte FU_DREHZAHL_Schnell_06_20 = 26;
    public byte FU_DREHZAHL_Schnell_10_10 = 26;
    public byte FU_DREHZAHL_Schnell_10_20 = 26;
    public byte FU_DREHZAHL_Schnell_12_20 = 26;
    public byte FU_DREHZAHL_Schnell_20_10 = 26;
    public byte FU_DREHZAHL_Schnell_20_20 = 26;

    public byte FREQUENZ_FU1 = 0;
    public byte FREQUENZ_FU2 = 0;
    public byte PARAM_FU1 = 0;
    public byte PARAM_FU2 = 0;
    public byte PARAM_FU = 0;
}
