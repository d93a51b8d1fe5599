/*
 * Models one adjustable numeric setting. It holds a user value and a hardware value, each clamped
 * to MinVal..MaxVal by its setter, and an increment step clamped to MinStep..MaxStep. Incr moves
 * UiVal by a multiple of the step, and SetIncrPreset moves the step itself through a table of
 * presets. LoadFromString and GetSettingsString read and write the value and step as
 * "value;step;". The constructors assign the backing fields directly, so starting values are not
 * clamped.
 */
using System;

namespace VECTOR
{
    public class DoubleParameter
    {
        public double MaxVal;
        public double MinVal;
        private double[] IncrPresets;
        public double MaxStep;
        public double MinStep;
        private double uiVal;
        private double hwVal;
        private double incrStep;

        public double UiVal
        {
            get { return uiVal; }
            set
            {
                if (value > MaxVal)
                {
                    uiVal = MaxVal;
                }
                else if (value < MinVal)
                {
                    uiVal = MinVal;
                }
                else
                {
                    uiVal = value;
                }
            }
        }

        public double HwVal
        {
            get { return hwVal; }
            set
            {
                if (value > MaxVal)
                {
                    hwVal = MaxVal;
                }
                else if (value < MinVal)
                {
                    hwVal = MinVal;
                }
                else
                {
                    hwVal = value;
                }
            }
        }

        public double IncrStep
        {
            get { return incrStep; }
            set
            {
                if (value > MaxStep)
                {
                    incrStep = MaxStep;
                }
                else if (value < MinStep)
                {
                    incrStep = MinStep;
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
        /// IncrPresets stays null here and with the empty constructor, so SetIncrPreset needs an
        /// object built with the presets constructor.
        /// </summary>
        public DoubleParameter(double UiVal, double HwVal, double IncrStep, double MaxVal, double MinVal, double MaxStep, double MinStep)
        {
            this.MaxVal = MaxVal;
            this.MinVal = MinVal;
            this.MaxStep = MaxStep;
            this.MinStep = MinStep;
            uiVal = UiVal;
            hwVal = HwVal;
            incrStep = IncrStep;
        }

        /// <summary>
        /// MinStep and MaxStep come from the first and last presets, so the array must be non-empty
        /// and ascending for both to describe the table's range.
        /// </summary>
        public DoubleParameter(double UiVal, double HwVal, double IncrStep, double MaxVal, double MinVal, double[] IncrPresets)
        {
            this.MaxVal = MaxVal;
            this.MinVal = MinVal;
            this.IncrPresets = IncrPresets;
            MaxStep = IncrPresets[IncrPresets.Length - 1];
            MinStep = IncrPresets[0];
            uiVal = UiVal;
            hwVal = HwVal;
            incrStep = IncrStep;
        }

        private void VerifyDoubleValue()
        {
            if (uiVal < MinVal)
            {
                uiVal = MinVal;
            }
            if (uiVal > MaxVal)
            {
                uiVal = MaxVal;
            }
        }

        /// <summary>
        /// IncrCount times incrStep is clamped to the step range, then the UiVal setter clamps the
        /// result. E.g. step 10, count 3 and MaxStep 20 give a move of 20, so Up from 90 with
        /// MaxVal 100 lands on 100. Any direction other than Up moves down.
        /// </summary>
        public void Incr(IncrDirection IncrDir, double IncrCount)
        {
            double step = IncrCount * incrStep;
            if (step < MinStep)
            {
                step = MinStep;
            }
            if (step > MaxStep)
            {
                step = MaxStep;
            }
            if (IncrDir == IncrDirection.Up)
            {
                UiVal += step;
            }
            else
            {
                UiVal -= step;
            }
        }

        public void SetIncrPreset(IncrDirection IncrDir, int IncrCount)
        {
            int presetIdx = 0;
            if (IncrCount < 1)
            {
                IncrCount = 1;
            }

            // Locates the current step in the table. At or past either end it takes that end, and
            // on an exact match it takes that index. Between two presets it takes the lower one
            // for Up and the upper one for Down. E.g. with {1,2,5,10} and step 3, Up goes from
            // index 1 to 5, and Down goes from index 2 to 2.
            if (incrStep <= IncrPresets[0])
            {
                presetIdx = 0;
            }
            else if (incrStep >= IncrPresets[IncrPresets.Length - 1])
            {
                presetIdx = IncrPresets.Length - 1;
            }
            else
            {
                // The loop stops one short of the end so IncrPresets[i + 1] stays in range.
                for (int i = 1; i < IncrPresets.Length - 1; i++)
                {
                    if (incrStep == IncrPresets[i])
                    {
                        presetIdx = i;
                        break;
                    }
                    if (incrStep > IncrPresets[i] && incrStep < IncrPresets[i + 1])
                    {
                        presetIdx = (IncrDir == IncrDirection.Up) ? i : i + 1;
                        break;
                    }
                }
            }

            // Moves IncrCount presets in the chosen direction, stopping at the first or last
            // preset.
            if (IncrDir == IncrDirection.Up)
            {
                if (presetIdx + IncrCount < IncrPresets.Length)
                {
                    incrStep = IncrPresets[presetIdx + IncrCount];
                }
                else
                {
                    incrStep = IncrPresets[IncrPresets.Length - 1];
                }
            }
            else
            {
                if (presetIdx - IncrCount >= 0)
                {
                    incrStep = IncrPresets[presetIdx - IncrCount];
                }
                else
                {
                    incrStep = IncrPresets[0];
                }
            }
        }

        public void LoadFromString(string ParamStr)
        {
            try
            {
                // Only the first two fields are used, and the trailing ';' adds an ignored empty
                // field. Failures are swallowed: if field 0 parses and field 1 fails, uiVal keeps
                // the new value without the range check. incrStep is not range-checked here.
                string[] fields = ParamStr.Split(new char[] { ';' });
                uiVal = Convert.ToDouble(fields[0]);
                incrStep = Convert.ToDouble(fields[1]);
                VerifyDoubleValue();
            }
            catch
            {
            }
        }

        public void LoadIncrStepFromString(string ParamStr)
        {
            try
            {
                string[] fields = ParamStr.Split(new char[] { ';' });
                // Field 0 is skipped, so a full settings string changes only the step, which is
                // not range-checked.
                incrStep = Convert.ToDouble(fields[1]);
            }
            catch
            {
            }
        }

        public string GetSettingsString()
        {
            string settings = "";
            // E.g. value 1.5 and step 0.1 give "1.5;0.1;", formatted in the current culture like
            // the parsing above.
            settings = string.Format("{0};{1};", uiVal.ToString(), incrStep.ToString());
            return settings;
        }
    }
}
