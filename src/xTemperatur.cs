public struct xTemperatur
{
    /// <summary>
    /// Bits 0-12 map to sensors 1-13 and bits 13-15 to bus status, so only the low 16 bits are
    /// used.
    /// </summary>
    public int werte_ok;// 0 wenn Werte gueltig sind
    /*
   ;        Bit 0:   Sensor 1    Wert gültig
   ;        Bit 1:   Sensor 2
   ;        Bit 2:   Sensor 3
   ;        Bit 3:   Sensor 4
   ;        Bit 4:   Sensor 5  Garraum
   ;        Bit 5:   Sensor 6  Bypass
   ;        Bit 6:   Sensor 7  Kondensator
   ;        Bit 7:   Sensor 8  Dampferzeuger
   ;        Bit 8:   Sensor 9  STB
   ;        Bit 9:   Sensor 10 Elektronik
   ;        Bit 10:  Sensor 11 Frei 1
   ;        Bit 11:  Sensor 12 Frei 2
   ;        Bit 12:  Sensor 13 Frei 3
   //		Bit 13:  Schwere Komunikationsstöhrung
   // 		Bit 14:	 Heartbeat Signal
   //		Bit 15:  Bus Fehler
      */
    public float fKTM1;// Sonde 1
    /// <summary>
    /// Sensors 1-4 have no named location here.
    /// </summary>
    public float fKTM2;// Sonde 2
    public float fKTM3;// Sonde 3
    public float fKTM4;// Sonde 4
    public float fGarraum;// Sonde 5
    public float fBypass;// Sonde 6
    public float fKondensator;// Sonde 7
    public float fDampferzeuger;// Sonde 8
    public float fSTB;// Sonde 9
    public float fElektronik;// Sonde 10
    public float fFrei1;// Sonde 11
    public float fFrei2;// Sonde 12
    public float fFrei3;// Sonde 13
}
