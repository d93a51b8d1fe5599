namespace VECTOR
{
    /// <summary>
    /// A complex sample of a trace (real and imaginary part), kept as a class so a list entry can
    /// be changed in place.
    /// </summary>
    public class BasicCplx
    {
        public double Real;
        public double Imag;

        public BasicCplx(double real, double imag)
        {
            Real = real;
            Imag = imag;
        }
    }
}
