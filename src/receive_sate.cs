/// <summary>
/// Receive states numbered in order, from REC_STX as 0 to REC_ETX as 6.
/// </summary>
enum receive_sate :byte
{
    REC_STX,
    REC_NA,
    REC_COMMAND,
    REC_LENGTH,
    REC_DATA,
    REC_CRC,
    REC_ETX
};
