/*
 * Holds an integer setting whose value and step size are each clamped to their own limits, steps
 * the value up or down, and saves or restores value and step as a semicolon-separated string. The
 * property setters clamp, but the constructor and the string loaders write the backing fields
 * directly, so limits apply only on later property writes or through VerifyIntegerValue.
 */
using System;


namespace VECTOR
{
    public class IntParameter
    {
        private int uiVal;
        private int hwVal;
        public int MaxVal;
        public int MinVal;
        private int incrStep;

        public int MaxStep;
        public int MinStep;

        public int UiVal
        {
            get
            {
                return uiVal;
            }
            // Out-of-range values take the nearest limit rather than being rejected: with limits
            // 0..100, setting 150 stores 100 and setting -5 stores 0.
            set
            {
                
                    if (value > MaxVal)
                    {
                        uiVal = MaxVal;
                        return;
                    }
                    else
                    {
                        if (value < MinVal)
                        {
                            uiVal = MinVal;
                            return;
                        }
                        else
                        {
                            uiVal = value;
                        }
                    }
               
            }
        }

        public int HwVal
        {
            get
            {
                return hwVal;
            }
            set
            {

                if (value > MaxVal)
                {
                    hwVal = MaxVal;
                    return;
                }
                else
                {
                    if (value < MinVal)
                    {
                        hwVal = MinVal;
                        return;
                    }
                    else
                    {
                        hwVal = value;
                    }
                }

            }
        }

        public int IncrStep
        {
            get
            {
                return incrStep;
            }
            // Clamped to MinStep..MaxStep, not to the value range.
            set
            {
                if (value > MaxStep)
                {
                    incrStep = MaxStep;
                    return;
                }
                else
                {
                    if (value < MinStep)
                    {
                        incrStep = MinStep;
                        return;
                    }
                    else
                    {
                        incrStep = value;
                    }
                }
            }
        }

        public IntParameter()
        {           
        }

        /// <summary>
        /// Values are stored unclamped, even if they lie outside the limits passed alongside them.
        /// </summary>
        public IntParameter(int UiVal, int HwVal, int IncrStep, int MaxVal, int MinVal,int MaxStep,int MinStep)
        {
            this.MaxVal = MaxVal;
            this.MinVal = MinVal;
            this.MaxStep = MaxStep;
            this.MinStep = MinStep;
            this.uiVal = UiVal; 
            this.hwVal = HwVal; 
            this.incrStep = IncrStep; 
        }

        /// <summary>
        /// Clamps only uiVal; incrStep is left as loaded.
        /// </summary>
        private void VerifyIntegerValue()
        {
            if(this.uiVal < this.MinVal) 
                this.uiVal = this.MinVal;
            if (this.uiVal > this.MaxVal)
                this.uiVal = this.MaxVal;
        }


        /// <summary>
        /// Convert.ToInt32 rounds IncrCount, the product with the step is clamped to
        /// MinStep..MaxStep, and the UiVal setter clamps again: step 5, count 3 and MaxStep 10 give
        /// 10, so a value of 95 moving Up with MaxVal 100 ends at 100.
        /// </summary>
        public void Incr(IncrDirection IncrDir, double IncrCount)
        {
            int StepV = System.Convert.ToInt32(IncrCount)* this.incrStep; 
            if(StepV< this.MinStep) StepV = this.MinStep;
            if(StepV> this.MaxStep) StepV = this.MaxStep; 
            if (IncrDir == IncrDirection.Up) this.UiVal += StepV;
            else this.UiVal -= StepV;
        }

        /// <summary>
        /// Reads "value;step"; any exception is swallowed, and if the value parses but the step
        /// does not, the new value stays unclamped.
        /// </summary>
        public void LoadFromString(string ParamStr)
        {
            try
            {
                string[] strVals = ParamStr.Split(';');
                this.uiVal = System.Convert.ToInt32(strVals[0]);
                this.incrStep = System.Convert.ToInt32(strVals[1]);
                this.VerifyIntegerValue();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Only the second field is read, and the step is not clamped.
        /// </summary>
        public void LoadIncrStepFromString(string ParamStr)
        {
            try
            {
                string[] strVals = ParamStr.Split(';');
                this.incrStep = System.Convert.ToInt32(strVals[1]);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Produces the "value;step;" layout that LoadFromString reads; the trailing semicolon
        /// yields an empty third field that is ignored.
        /// </summary>
        public string GetSettingsString()
        {
            string str = "";
            str = string.Format("{0};{1};", this.uiVal.ToString(), this.incrStep.ToString());
            return str;
        }
    }
}
