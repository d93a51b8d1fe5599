/*
 * Declares the trace display modes, formats, measured parameters, power units and on/off states
 * used for traces.
 */
namespace VECTOR
{
    public enum TraceDisplayMode
    {
        Data,
        Reference,
        DataAndReference,
        DataMinusReference,
        /// <summary>
        /// OFF is explicitly 4, the same value it would get implicitly after DataMinusReference
        /// (3).
        /// </summary>
        OFF = 4,
        /// <summary>Row count of the per-format scale tables (one row per trace format).</summary>
        QuantityTraceDisplay = 10
    }

    public enum TraceFormat
    {
        Unassigned,
        LogMag,
        Smith,
        Phase,
        Delay,
        Polar,
        LinMag,
        SWR,
        Real,
        Imm,
        InvSmith,
        UnPhase
    }

    public enum TraceMeas
    {
        Unassigned,
        S11,
        S21,
        S12,
        S22,
        Z
    }

    public enum TracePwrUnits
    {
        dBm,
        mWatt,
        dB,
        Watt,
        dBµV,
        dBµV_m,
        CPdBm
    }

    public enum TraceState
    {
        ON,
        OFF,
        /// <summary>
        /// These four names alias ON, value 0, so each compares equal to ON.
        /// </summary>
        On = ON,
        Active = ON,
        TRACE_ACTIVE = ON,
        InTrace = ON
    }
}
