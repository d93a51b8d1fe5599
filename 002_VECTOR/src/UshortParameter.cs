/*
 * Holds an unsigned 16-bit setting with a user value and a hardware value, both clamped to
 * MinVal..MaxVal on assignment, plus a step size clamped to MinStep..MaxStep. Incr moves the user
 * value by a scaled step and leaves the final range check to the UiVal setter.
 */
using System;
using System.Linq;

namespace VECTOR
{
    /// <summary>
    /// Classe di parametri ushort
    /// </summary>
    public class UshortParameter
    {
        private ushort uiVal;
        private ushort hwVal;
        private ushort incrStep;
        public ushort MaxVal;
        public ushort MinVal;
        public ushort MaxStep;
        public ushort MinStep;

        public ushort UiVal
        {
            get
            {
                return this.uiVal;
            }
            set
            {
                if (value > this.MaxVal)
                {
                    this.uiVal = this.MaxVal;
                }
                else if (value < this.MinVal)
                {
                    this.uiVal = this.MinVal;
                }
                else
                {
                    this.uiVal = value;
                }
            }
        }

        public ushort HwVal
        {
            get
            {
                return this.hwVal;
            }
            set
            {
                if (value > this.MaxVal)
                {
                    this.hwVal = this.MaxVal;
                }
                else if (value < this.MinVal)
                {
                    this.hwVal = this.MinVal;
                }
                else
                {
                    this.hwVal = value;
                }
            }

        }

        public ushort IncrStep
        {
            get
            {
                return this.incrStep;
            }
            set
            {
                if (value > this.MaxStep)
                {
                    this.incrStep = this.MaxStep;
                }
                else if (value < this.MinStep)
                {
                    this.incrStep = this.MinStep;
                }
                else
                {
                    this.incrStep = value;
                }
            }
        }

        /// <summary>
        /// All limits start at zero, so until MaxVal is raised every value set through the
        /// properties is clamped to 0.
        /// </summary>
        public UshortParameter()
        {

        }

        /// <summary>
        /// Limits are stored first, but the values go straight into the backing fields, so initial
        /// values outside the limits are kept unclamped.
        /// </summary>
        public UshortParameter(ushort UiVal, ushort HwVal, ushort IncrStep, ushort MaxVal, ushort MinVal, ushort MaxStep, ushort MinStep)
        {
            this.MaxVal = MaxVal;
            this.MinVal = MinVal;
            this.MaxStep = MaxStep;
            this.MinStep = MinStep;

            this.uiVal = UiVal;
            this.hwVal = HwVal;
            this.incrStep = IncrStep;
        }

        public void Incr(IncrDirection IncrDir, double IncrCount)
        {
            // Convert.ToUInt16 rounds to nearest (ties to even), e.g. IncrCount 2.5 with step 10
            // gives 25, and throws OverflowException when the product is out of ushort range; a
            // result below MinStep is raised to MinStep.
            ushort stepValue=(ushort)(System.Convert.ToUInt16(IncrCount * this.incrStep));  

            if(stepValue<this.MinStep)
                stepValue=this.MinStep;

            // Sums are computed in int so they cannot wrap: from 990 with MaxVal 1000, Up by 25
            // gives 1015, stored as 1000; Down by 25 from 10 gives -15, floored to 0, then raised
            // to MinVal by the setter.
            if (IncrDir == IncrDirection.Up)
            {
                int newValue = this.UiVal + stepValue;
                this.UiVal = (ushort)Math.Min(newValue, ushort.MaxValue);
            }
            else
            {
                int newValue = this.UiVal - stepValue;
                this.UiVal = (ushort)Math.Max(newValue, 0);
            }

        }
    }
}
