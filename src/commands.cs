/// <summary>
/// Command codes numbered from 0 in declared order, so RVER is 0 and ACKN is 19.
/// </summary>
enum commands
{
    RVER,
    RTIO,
    WTIO,
    RTEM,
    RINP,
    WOUT,
    WGOU,
    RGIN,
    RIDM,
    WIDM,
    UINI,
    RSET,
    RERR,
    GRST,
    GRGO,
    BUGO,
    BUST,
    FUGO,
    FUST,
    ACKN
};
