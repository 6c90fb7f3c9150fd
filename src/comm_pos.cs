/// <summary>
/// Message field positions, with length split into high and low byte; none is 2.
/// </summary>
enum comm_pos
{
    NA=0x00,
    COMMAND=0x01,
    LENGTH_H=0x03,
    LENGTH_L=0x04,
    DATA=0x05
};
