/// <summary>
/// Input bit masks; E_NIVEAU_OBEN and E_D_EINSPRITZUNG share 0x0001, so the enum cannot tell them
/// apart.
/// </summary>
public enum inputs
{
    E_NIVEAU_OBEN = 0x0001,
    E_D_EINSPRITZUNG = 0x0001,
    E_NIVEAU_UNTEN = 0x0002,
    E_ALARM_ENOPT = 0x0004,
    E_IN_D_REINIGER = 0x0008,
    E_IN_OC1 = 0x0010,
    E_PWM_BRUCH = 0x0020,
    E_TUER = 0x0040,
    E_IN_OC2 = 0x0080,
    E_MOTOR_PTC = 0x0100
};
