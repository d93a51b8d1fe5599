/// <summary>
/// Start-up values of the measurement protocol that RadPattern sends before its first sweep (the
/// form imports them with "using static"): the measurement word (plain measurement, no CW debug),
/// the FPGA configuration (the VNA one, as FpgaHwCfg.Vna) and the enabled channels S11 and S21
/// (the MEAS_STATUS_MASK_S11/S21 bits).
/// </summary>
public static class VECTORManagement
{
    public enum eMeasurement
    {
        S11_ME = 0
    }

    public enum VEM_CF
    {
        VEMFPGACFG_S11 = 1
    }

    public const int CH1EN = 0x0001;
    public const int CH2EN = 0x0002;
}
