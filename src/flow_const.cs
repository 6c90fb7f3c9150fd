/// <summary>
/// Byte values for STX (0x3E), NA (0x01) and ETX (0x3C).
/// </summary>
enum flow_const : byte
{
    STX=0x3E,
    NA=0x01,
    ETX=0x3C
};
