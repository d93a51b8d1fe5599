/*
 * Declares plot direction, start-position and VNA mode enums; NetworkAnalyzerFromFile aliases
 * FromFile, value 0.
 */
namespace VECTOR
{
    public enum IncrDirection
    {
        Up,
        Down
    }

    public enum PowerPlotStarPosition
    {
        Begin,
        End
    }

    public enum VNAMode
    {
        FromFile,
        SingleShot,
        Auto,
        NetworkAnalyzerFromFile = FromFile
    }
}
