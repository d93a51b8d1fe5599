/*
 * Declares calibration compatibility results and calibration states, numbered 0 to 6 with
 * Unassigned explicitly last.
 */
namespace VECTOR
{
    public enum CalCompatibleResult
    {
        Incompatible,
        Interpolate,
        Matching
    }

    public enum CalibrationStatus
    {
        Uncal,
        Cal,
        CalInterp,
        CalPreset,
        CalPresetInterp,
        NoCalibEnabled,
        Unassigned = 6
    }
}
