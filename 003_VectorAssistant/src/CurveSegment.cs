/// <summary>
/// Holds a segment's two sizes, private x, y and z coordinates, and its start and end values; the
/// array constructor also keeps the array and reads both values from its ends.
/// </summary>
public sealed class CurveSegment
{
    public double SizeX;
    public double SizeY;
    private double[] glyphs;
    public double EndValue;
    public double StartValue;
    private double x;
    private double y;
    private double z;

    public CurveSegment()
    {
    }

    public CurveSegment(double pX, double pY, double pZ, double pSizeX, double pSizeY, double pEndValue, double pStartValue)
    {
        SizeX = pSizeX;
        SizeY = pSizeY;
        EndValue = pEndValue;
        StartValue = pStartValue;
        x = pX;
        y = pY;
        z = pZ;
    }

    public CurveSegment(double pX, double pY, double pZ, double pSizeX, double pSizeY, double[] pGlyphs)
    {
        SizeX = pSizeX;
        SizeY = pSizeY;
        glyphs = pGlyphs;
        // For glyphs {2, 5, 9}, EndValue is 9 and StartValue is 2; an empty array throws
        // IndexOutOfRangeException.
        EndValue = pGlyphs[(pGlyphs.Length - 1)];
        StartValue = pGlyphs[0];
        x = pX;
        y = pY;
        z = pZ;
    }
}
