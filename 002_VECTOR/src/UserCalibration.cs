/*
 * Records the sweep a user calibration was made for and judges whether it fits a new sweep. Done
 * stores start, stop and point count and marks the record valid, and Discard resets it.
 */
namespace VECTOR
{
    public class UserCalibration
    {
        public bool IsValid;
        public double StartFreq;
        public double StopFreq;
        public int PointNumber;

        public UserCalibration()
        {
            IsValid = false;
            StartFreq = 0d;
            StopFreq = 0d;
            PointNumber = 0;
        }

        public void Discard()
        {
            IsValid = false;
            StartFreq = 0d;
            StopFreq = 0d;
            PointNumber = 0;
        }

        public void Done(double StartFreq, double StopFreq, int PointNumber)
        {
            this.StartFreq = StartFreq;
            this.StopFreq = StopFreq;
            this.PointNumber = PointNumber;
            IsValid = true;
        }

        /// <summary>
        /// Uses exact double equality. Same span and count gives Matching. Same span with another
        /// count, or a span inside the stored one, gives Interpolate. Anything else, or an invalid
        /// record, gives Incompatible. E.g. stored 100–1000 against 200–800 gives Interpolate, and
        /// against 50–800 gives Incompatible.
        /// </summary>
        public CalCompatibleResult CalcCompatibleResult(double NewStartFreq, double NewStopFreq, int NewSweepPointNumber)
        {
            CalCompatibleResult result = CalCompatibleResult.Incompatible;
            if (IsValid)
            {
                if (StartFreq == NewStartFreq && StopFreq == NewStopFreq)
                {
                    if (PointNumber == NewSweepPointNumber)
                    {
                        result = CalCompatibleResult.Matching;
                    }
                    else
                    {
                        result = CalCompatibleResult.Interpolate;
                    }
                }
                else if (StartFreq <= NewStartFreq && StopFreq >= NewStopFreq)
                {
                    result = CalCompatibleResult.Interpolate;
                }
            }
            return result;
        }
    }
}
