/*
 * Holds one adjustable number as a displayed value and a hardware value, both kept within MinVal
 * and MaxVal, plus an increment step kept within MinStep and MaxStep. Incr moves the displayed
 * value by a multiple of the step. SetIncrPreset walks the step along the preset array, which only
 * the constructor taking an array sets, so it needs that constructor first. GetSettingsString
 * writes "value;step;" and LoadFromString reads the same layout back.
 */
using System;

namespace VectorAssistant
{
    public class DoubleParameter
    {
        private double uiVal;
        private double hwVal;
        private double incrStep;
        public double MaxVal;
        public double MinVal;
        /// <summary>
        /// Treated as ascending: the first entry acts as the smallest step and the last as the
        /// largest.
        /// </summary>
        private double[] IncrPresets;
        public double MaxStep;
        public double MinStep;
        public double UiVal
        {
            get
            {
                return uiVal;
            }
            set
            {
                // MaxVal is checked first; with MinVal 0 and MaxVal 10, setting 12 stores 10 and
                // setting -3 stores 0.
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
                    uiVal = value;
                }
            }
        }
        public double HwVal
        {
            get
            {
                return hwVal;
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
                    hwVal = value;
                }
            }
        }
        public double IncrStep
        {
            get
            {
                return incrStep;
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
                    incrStep = value;
                }
            }
        }
        public DoubleParameter()
        {
        }
        /// <summary>
        /// Initial values go straight into the fields, so they are not clamped the way the property
        /// setters clamp.
        /// </summary>
        public DoubleParameter(double UiVal, double HwVal, double IncrStep, double MaxVal, double MinVal, double MaxStep, double MinStep)
        {
            this.MaxVal = MaxVal;
            this.MinVal = MinVal;
            this.MaxStep = MaxStep;
            this.MinStep = MinStep;

            this.uiVal = UiVal;
            this.hwVal = HwVal;
            this.incrStep = IncrStep;
        }
        public DoubleParameter(double UiVal, double HwVal, double IncrStep, double MaxVal, double MinVal, double[] IncrPresets)
        {
            this.MaxVal = MaxVal;
            this.MinVal = MinVal;
            this.IncrPresets = IncrPresets;

            // An empty array throws here, since there is no first or last entry.
            this.MaxStep = IncrPresets[IncrPresets.Length - 1];
            this.MinStep = IncrPresets[0];

            this.uiVal = UiVal;
            this.hwVal = HwVal;
            this.incrStep = IncrStep;

        }
        public void Incr(IncrDirection IncrDir, double IncrCount)
        {
            double IncrVal;

            // With step 0.1 and count 3 the move is 0.3 before clamping; a count of 0 gives 0,
            // which is then raised to MinStep, so every call moves by at least MinStep.
            IncrVal = IncrCount * this.incrStep;
            if (IncrVal < this.MinStep) { IncrVal = this.MinStep; }
            if (IncrVal > this.MaxStep) { IncrVal = this.MaxStep; }

            if (IncrDir == IncrDirection.UP)
            {
                // Going through the UiVal setter keeps the result within MinVal and MaxVal.
                this.UiVal = this.UiVal + IncrVal;
            }
            else
            {
                this.UiVal = this.UiVal - IncrVal;
            }
        }
        public void SetIncrPreset(IncrDirection IncrDir, int IncrCount)
        {
            int position = 0;
            // Counts below 1 become 1, so each call moves at least one preset.
            if (IncrCount < 1) { IncrCount = 1; }


            // Finds the preset index for the current step. For a step between two presets, UP
            // takes the lower index and DOWN the higher, so one move lands on the neighbour in
            // that direction. With presets {0.01, 0.1, 1, 10} and step 0.5, UP gives 1 and DOWN
            // gives 0.1. A step between the first two presets matches nothing in the loop and
            // keeps position 0.
            if (this.incrStep <= this.IncrPresets[0]) { position = 0; }
            else if (this.incrStep >= this.IncrPresets[IncrPresets.Length - 1]) { position = IncrPresets.Length - 1; }
            else
            { 
                for (int i = 1; i < IncrPresets.Length - 1; i++)
                {
                    if (this.incrStep == this.IncrPresets[i])
                    {
                        position = i;
                        break;
                    }
                    else if (this.incrStep > this.IncrPresets[i] & this.incrStep < this.IncrPresets[i + 1])
                    {
                        
                        if (IncrDir == IncrDirection.UP)
                        {
                            position = i;
                            break;
                        }
                        else
                        {
                            position = i + 1;
                            break;
                        }                        
                    }
                }
            }
            // The new index is clamped to the array ends instead of wrapping.
            if (IncrDir == IncrDirection.UP)
            {
                if (position + IncrCount < this.IncrPresets.Length)
                {
                    this.incrStep = this.IncrPresets[position + IncrCount];
                }
                else
                {
                    this.incrStep = this.IncrPresets[IncrPresets.Length - 1];
                }

            }
            else
            {
                if (position - IncrCount >= 0)
                {
                    this.incrStep = this.IncrPresets[position - IncrCount];
                }
                else
                {
                    this.incrStep = this.IncrPresets[0];
                }
            }
        }

        /// <summary>
        /// Any exception is caught, so fields already set stay changed. If the first part parses
        /// and the second does not, uiVal changes but the step does not. Values bypass clamping.
        /// </summary>
        public void LoadFromString(string ParamStr)
        {
            try
            {
                String[] LocStr = ParamStr.Split(';');
                this.uiVal = Convert.ToDouble(LocStr[0]);
                this.incrStep = Convert.ToDouble(LocStr[1]);
            }
            catch
            {
            }
        }
        /// <summary>
        /// Reads only the second part, so it accepts the same string GetSettingsString writes.
        /// </summary>
        public void LoadIncrStepFromString(string ParamStr)
        {
            try
            {
                String[] LocStr = ParamStr.Split(';');
                this.incrStep = Convert.ToDouble(LocStr[1]);
            }
            catch
            {
            }
        }
        public string GetSettingsString()
        {
            string s = "";
            s = String.Format("{0};{1};", this.uiVal.ToString(), this.incrStep.ToString());
            return s;
        }
    }
}
