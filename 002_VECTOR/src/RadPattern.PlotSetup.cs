/*
 * Helpers for the radiation-pattern form: unit-aware frequency text, marshalling of worker-thread
 * calls onto the UI thread, setup of the sweep plot (plotterARP) and the polar plot (plotRad),
 * styling and menu loading for the six soft-key buttons, parsing of a number and unit letter from
 * typed text, and logo selection. Each method ending in Cb checks InvokeRequired on a control and,
 * off the UI thread, passes a delegate to itself into Invoke and returns. Back on the UI thread it
 * runs the real work, such as LoadMenuFreq or InitPlot. InitPlot copies the current UI setting
 * values into plotterARP before redrawing it. InitPlotDeg configures plotRad and ends by calling
 * ReInitPlotDegree to allocate its data buffers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO.Ports;




using System.Numerics;
using System.Reflection;
using System.Globalization;
using System.Resources;


namespace VECTOR
{
    public partial class RadPattern : System.Windows.Forms.Form, IRemoteCmd
    {
        #region user functions



        // Return frequency string formatted with a unit suited to its magnitude
        static string FormatFreqString(int freqHz)
        {
            // Picks the largest unit the value reaches and scales it to that unit. For example,
            // 1500000000 takes the first branch, becomes 1.5, is formatted with FREQ_FORMAT_MHZ
            // and gets "GHz" appended. Because the input is an int, the largest value it can hold
            // is about 2.147 GHz.
            string FreqString = "";
            double tempFreq = (double)(freqHz);
            string tempString = "Hz";
            // Branches are tested from the largest unit down, so the first match wins. Values
            // under 1000, including zero and negatives, fall through to the Hz branch.
            if (freqHz >= 1000000000)
            {
                tempFreq = freqHz * 0.000000001;
                tempString = "GHz";
                // GHz and MHz share FREQ_FORMAT_MHZ, while kHz and Hz below share FREQ_FORMAT_HZ.
                FreqString = tempFreq.ToString(FREQ_FORMAT_MHZ);
            }
            else if (freqHz >= 1000000)
            {
                tempFreq = freqHz * 0.000001;
                tempString = "MHz";
                FreqString = tempFreq.ToString(FREQ_FORMAT_MHZ);
            }
            else if (freqHz >= 1000)
            {
                tempFreq = freqHz * 0.001;
                tempString = "kHz";
                FreqString = tempFreq.ToString(FREQ_FORMAT_HZ);
            }
            else
            {
                tempFreq = freqHz * 1;
                tempString = "Hz";
                FreqString = tempFreq.ToString(FREQ_FORMAT_HZ);

            }
            // The unit is appended directly after the number, with no space between them.
            FreqString = FreqString + tempString;
            return FreqString;
        }

        /// <summary>
        /// Off the UI thread this re-enters itself synchronously through Invoke, and any exception
        /// from that call (for example after the form is gone) is dropped. On the UI thread it runs
        /// the current menu's down-arrow action with param.
        /// </summary>
        private void DwFunctionCb(double param)
        {
            if (this.txtParamEdit.InvokeRequired)
            {
                EnterParamDelegate d = new EnterParamDelegate(DwFunctionCb);

                try
                {
                    this.Invoke(d, new object[] { param });
                }
                catch { }
            }
            else
            {
                this.CurrentMenu.DownArrFunction(param);

                // When the edit box holds a value, it takes focus with all its text selected, so
                // the next typed value replaces the old one.
                if (txtParamEdit.Text != "")
                {
                    this.ActiveControl = txtParamEdit;
                    txtParamEdit.SelectAll();
                }
            }
        }

        /// <summary>
        /// Uses the same marshalling pattern as the other callbacks, then brings the form to the
        /// front and gives it focus once on the UI thread.
        /// </summary>
        private void ActivateFormVNA()
        {
            if (this.InvokeRequired)
            {
                PlotDel d = new PlotDel(ActivateFormVNA);
                try
                {
                    this.Invoke(d, new object[] { });

                }
                catch (Exception exc)
                {
                }
                return;
            }
            else
            {
                Activate();
                this.Focus();
            }

        }



        /// <summary>
        /// Replaces the debug box text and calls Refresh, which repaints it immediately instead of
        /// waiting for the message loop.
        /// </summary>
        private void RefreshtxtDebug(string str)
        {
            if (this.txtDebug.InvokeRequired)
            {


                SetTxtDbg d = new SetTxtDbg(RefreshtxtDebug);
                try
                {
                    this.Invoke(d, new object[] { str });

                }
                catch (Exception exc)
                {
                }
                return;
            }

            else
            {

                txtDebug.Text = str;
                txtDebug.Refresh();

            }

        }

        //Invokated functions=====================
        private void RePlotCb()
        {
            // The return after Invoke keeps the body from also running on the calling thread. Only
            // the UI-thread pass reaches RedrawGrid.
            if (this.plotterARP.InvokeRequired)
            {
                PlotDel d = new PlotDel(RePlotCb);
                try
                {
                    this.Invoke(d, new object[] { });
                }
                catch (Exception exc)
                {
                }
                return;
            }
            plotterARP.RedrawGrid();
        }

        /// <summary>
        /// Repaints plotterARP with its existing grid. Use RePlotCb when the grid itself must be
        /// rebuilt.
        /// </summary>
        private void RefreshPlotCb()
        {
            if (this.plotterARP.InvokeRequired)
            {
                PlotDel d = new PlotDel(RefreshPlotCb);
                try
                {
                    this.Invoke(d, new object[] { });
                }
                catch (Exception exc)
                {
                }
                return;
            }
            plotterARP.Refresh();
        }

        /// <summary>
        /// The same repaint as RefreshPlotCb, applied to the polar plot plotRad.
        /// </summary>
        private void RefreshPlot2Cb()
        {
            if (this.plotRad.InvokeRequired)
            {
                PlotDel d = new PlotDel(RefreshPlot2Cb);
                try
                {
                    this.Invoke(d, new object[] { });
                }
                catch (Exception exc)
                {
                }
                return;
            }
            plotRad.Refresh();
        }

        /// <summary>
        /// btn1's InvokeRequired stands in for the whole form, since all controls share one UI
        /// thread. val reaches LoadMenuFreq unchanged.
        /// </summary>
        private void LoadMenuFreqCb(int val)
        {
            if (this.btn1.InvokeRequired)
            {
                ReloadMenuDel d = new ReloadMenuDel(LoadMenuFreqCb);
                try
                {
                    this.Invoke(d, new object[] { val });
                }
                catch (Exception exc)
                {
                }
                return;
            }


            LoadMenuFreq(val);

        }

        /// <summary>
        /// Same marshalling as LoadMenuFreqCb, forwarding val to LoadMenuSetup.
        /// </summary>
        private void LoadMenuSetupCb(int val)
        {
            if (this.btn1.InvokeRequired)
            {
                ReloadMenuDel d = new ReloadMenuDel(LoadMenuSetupCb);
                try
                {
                    this.Invoke(d, new object[] { val });
                }
                catch (Exception exc)
                {
                }
                return;
            }

            LoadMenuSetup(val);

        }
        /// <summary>
        /// Same marshalling, forwarding val to LoadMenuCalibrationS21.
        /// </summary>
        private void LoadMenuCalibrationS21Cb(int val)
        {
            if (this.btn1.InvokeRequired)
            {
                ReloadMenuDel d = new ReloadMenuDel(LoadMenuCalibrationS21Cb);
                try
                {
                    this.Invoke(d, new object[] { val });
                }
                catch (Exception exc)
                {
                }
                return;
            }

            LoadMenuCalibrationS21(val);

        }

        /// <summary>
        /// Same marshalling, forwarding val to LoadMenuSetup2.
        /// </summary>
        private void LoadMenuSetup2Cb(int val)
        {
            if (this.btn1.InvokeRequired)
            {
                ReloadMenuDel d = new ReloadMenuDel(LoadMenuSetup2Cb);
                try
                {
                    this.Invoke(d, new object[] { val });
                }
                catch (Exception exc)
                {
                }
                return;
            }

            LoadMenuSetup2(val);

        }



        /// <summary>
        /// Same marshalling, forwarding val to LoadMenuPower.
        /// </summary>
        private void LoadMenuPowerCb(int val)
        {

            if (this.btn1.InvokeRequired)
            {
                ReloadMenuDel d = new ReloadMenuDel(LoadMenuPowerCb);
                try
                {
                    this.Invoke(d, new object[] { val });
                }
                catch (Exception exc)
                {
                }
                return;
            }


            LoadMenuPower(val);

        }


        /// <summary>
        /// Same marshalling, forwarding val to LoadMenuScale.
        /// </summary>
        private void LoadScaleMenuCb(int val)
        {
            if (this.btn1.InvokeRequired)
            {
                ReloadMenuDel d = new ReloadMenuDel(LoadScaleMenuCb);
                try
                {
                    this.Invoke(d, new object[] { val });
                }
                catch (Exception exc)
                {
                }
                return;
            }


            LoadMenuScale(val);

        }

        /// <summary>
        /// val is only carried through Invoke and is not used. The UI-thread pass shows the
        /// selected marker's frequency and moves focus to the parameter edit box.
        /// </summary>
        private void LoadMkSelFreqCb(int val)
        {
            if (this.btn1.InvokeRequired)
            {
                ReloadMenuDel d = new ReloadMenuDel(LoadMkSelFreqCb);
                try
                {
                    this.Invoke(d, new object[] { val });
                }
                catch (Exception exc)
                {
                }
                return;
            }


            DisplaySelMarkerFreq();

            this.ActiveControl = txtParamEdit;

        }

        /// <summary>
        /// The bool is boxed into the Invoke argument array so that InitPlot receives the same
        /// choice on the UI thread.
        /// </summary>
        private void InitPlotCb(bool ReInitAmplVector)
        {
            if (this.plotterARP.InvokeRequired)
            {
                PlotInitDel d = new PlotInitDel(InitPlotCb);
                try
                {
                    this.Invoke(d, new object[] { ReInitAmplVector });
                }
                catch (Exception exc)
                {
                }
                return;
            }

            InitPlot(ReInitAmplVector);

        }


        /// <summary>
        /// Sets up plotRad: five divisions, a dB span from PointPerDivDefaultPlot3 down to -110,
        /// and line drawing. It then allocates eight curve slots before ReInitPlotDegree creates
        /// the data arrays.
        /// </summary>
        private void InitPlotDeg()
        {
            this.plotRad.PlotType = EvrivexPolarPlot.PlotTypeEnum.Rad;

            this.plotRad.DivNumber = 5;

            this.plotRad.Start_dB = PointPerDivDefaultPlot3;
            this.plotRad.Stop_dB = -110.0;

            this.plotRad.modeView = EvrivexPolarPlot.ModeDraw.Line;


            // A new bool array starts with all eight entries false, so no curve is enabled by this
            // method.
            plotRad.enableCurve = new bool[8];

            // Eight colours, one per slot, which is the same count as the rows of VectorDBmulti
            // allocated in ReInitPlotDegree.
            plotRad.colorlist = new Color[8];
            this.plotRad.colorlist[0] = System.Drawing.Color.Yellow;
            this.plotRad.colorlist[1] = System.Drawing.Color.Orange;
            this.plotRad.colorlist[2] = System.Drawing.Color.Red;

            this.plotRad.colorlist[3] = System.Drawing.Color.Violet;
            this.plotRad.colorlist[4] = System.Drawing.Color.Pink;
            this.plotRad.colorlist[5] = System.Drawing.Color.Cyan;

            this.plotRad.colorlist[6] = System.Drawing.Color.Lime;
            this.plotRad.colorlist[7] = System.Drawing.Color.Green;

            ReInitPlotDegree();

        }


        /// <summary>
        /// Replaces both plotRad arrays, discarding any earlier pattern data. The angle axis holds
        /// 0 to 359 in one-degree steps, and the matrix has eight curves by 360 points.
        /// </summary>
        void ReInitPlotDegree()
        {

            plotRad.VectorDeg = new double[360];
            plotRad.VectorDBmulti = new double[8, 360];

            for (int j = 0; j < plotRad.VectorDeg.Length; j++)
            {

                plotRad.VectorDeg[j] = j;
            }

            for (int j = 0; j < 8; j++)
            {
                for (int k = 0; k < plotRad.VectorDeg.Length; k++)
                {

                    // -200 dB lies below the -110 dB lower bound set in InitPlotDeg, so an
                    // unfilled point falls outside the plotted range.
                    plotRad.VectorDBmulti[j, k] = -200.0;

                }

            }


        }



        /// <summary>
        /// Pushes the current settings into plotterARP and redraws it. With ReInitAmplVector true,
        /// the data and reference lists are replaced by a single cleared array sized to the new
        /// frequency table; with false, the existing trace arrays are kept as they are. Any
        /// SystemException is caught and logged, which can leave the plotter partly updated.
        /// </summary>
        private void InitPlot(bool ReInitAmplVector)
        {
            try
            {

                // A fresh REPORT_SIZE byte buffer is allocated on every call.
                this.plotterARP.InfoBatteria = new byte[REPORT_SIZE];


                this.plotterARP.FrequencyVector = this.GenerateFreqTable();
                // UiVal is multiplied by freqDivisor and converted to UInt32. Convert throws
                // OverflowException when the result is negative or too large, and the catch below
                // logs it.
                this.plotterARP.FreqStart = Convert.ToUInt32(StartFrequency.UiVal * freqDivisor);
                this.plotterARP.FreqStop = Convert.ToUInt32(StopFrequency.UiVal * freqDivisor);

                if (ReInitAmplVector)
                {
                    this.plotterARP.YdataList = new System.Collections.Generic.List<BasicCplx[]>();
                    this.plotterARP.YdataList.Add(CreateBasicCplxArray(this.plotterARP.FrequencyVector.Length));
                    this.plotterARP.YrefList = new System.Collections.Generic.List<BasicCplx[]>();
                    this.plotterARP.YrefList.Add(CreateBasicCplxArray(this.plotterARP.FrequencyVector.Length));
                }

                // Initialize plotter
                double refLev;
                double refPos;
                double pointperdiv;

                refLev = RefLevel.UiVal;
                refPos = RefPosition.UiVal;
                // PointPerDivIdx.UiVal is an index into the PointPerDiv_LogMag table. An
                // out-of-range index throws, and the catch at the end logs it.
                pointperdiv = PointPerDiv_LogMag[PointPerDivIdx.UiVal];
                // Each per-trace setting is a one-element array, so index 0 is the only trace
                // configured here.
                this.plotterARP.RefLevel = new double[1];
                this.plotterARP.PointPerDiv = new double[1];
                this.plotterARP.RefPosition = new double[1];
                this.plotterARP.RefLevel[0] = RefLevel.UiVal;
                this.plotterARP.PointPerDiv[0] = PointPerDiv_LogMag[PointPerDivIdx.UiVal];
                this.plotterARP.RefPosition[0] = RefPosition.UiVal;


                // The form's trace vectors go into slot 0 of the plotter's per-trace arrays.
                this.plotterARP.TraceStatusVector[0] = this.TraceStateVector;
                this.plotterARP.TraceDisplayModeVector[0] = this.TraceDisplayModeVector;
                this.plotterARP.TraceFormatVector[0] = this.TraceFormatVector;
                this.plotterARP.TraceMeasVector[0] = this.TraceMeasVector;
                // FreqMode 0 labels the axis with start and stop, and 1 with center and span. Any
                // other value leaves the previous label strings in place. With "##0.######", a
                // value of 2400.5 reads "Start 2400.5MHz".
                if (FreqMode == 0)
                {
                    this.plotterARP.StartFreqString = string.Format("Start {0}MHz", StartFrequency.UiVal.ToString("##0.######"));
                    this.plotterARP.StopFreqString = string.Format("Stop {0}MHz", StopFrequency.UiVal.ToString("##0.######"));
                }
                if (FreqMode == 1)
                {
                    this.plotterARP.StartFreqString = string.Format("Center {0}MHz", CenterFrequency.UiVal.ToString("##0.######"));
                    this.plotterARP.StopFreqString = string.Format("Span {0}MHz", FrequencySpan.UiVal.ToString("##0.######"));
                }

                // The span is split across DivX divisions. For example, start 100 and stop 200
                // with DivX 10 gives "10MHz/div".
                double dfrqpdiv = (StopFrequency.UiVal - StartFrequency.UiVal) / plotterARP.DivX;
                this.plotterARP.MHzPerDivString = string.Format("{0}MHz/div", dfrqpdiv.ToString("##0.########"));

                // Power Info
                OutputPower.UiVal = OutputPowerAtAttenuation0dB - OutputPowerAttenuation.UiVal;
                // OutputPower has just been derived as the output power at 0 dB attenuation minus
                // the attenuation, so 5 with 3 dB of attenuation gives 2.
                this.plotterARP.PowerString = FormatPowerLevelForPlot(OutputPower.UiVal);

                // IF Bandwidth
                this.plotterARP.FilterBwString = this.FormatFilterBwt();
                this.plotterARP.FilterBwAvgString = this.FormatFilterBwtAvg();

                // Redraw grid and data

                this.plotterARP.RedrawGrid();
                this.plotterARP.Refresh(); //Force redraw of the plotter grid and data

            }
            catch (SystemException e)
            {
                WriteDebug("InitPlot: " + e.Message);
            }
        }



        /// <summary>
        /// Each element is a new BasicCplx(-200, -200), and a length of 0 returns an empty array.
        /// </summary>
        private static BasicCplx[] CreateBasicCplxArray(int ArrayLength)
        {
            BasicCplx[] retVal = new BasicCplx[ArrayLength];
            for (int i = 0; i < ArrayLength; i++)
            {
                retVal[i] = new BasicCplx(-200, -200); // Clear the graph
            }
            return retVal;
        }
        /// <summary>
        /// Copies the string's UTF-16 code units raw, two bytes per char, in the platform's memory
        /// byte order. For example, "A" gives 2 bytes and an empty string gives an empty array.
        /// </summary>
        private static byte[] SerializeString(string str)
        {
            byte[] bytesArray = new byte[str.Length * sizeof(char)];
            System.Buffer.BlockCopy(str.ToCharArray(), 0, bytesArray, 0, bytesArray.Length);
            return bytesArray;
        }

        /// <summary>
        /// new Font(prototype, style) replaces the whole style, so this drops any underline. Every
        /// button is built from btn1's Font1, so all six share btn1's family and size.
        /// </summary>
        void ClearButtonUnderline()
        {
            btn1.Font1 = new System.Drawing.Font(btn1.Font1, FontStyle.Bold);
            btn2.Font1 = new System.Drawing.Font(btn1.Font1, FontStyle.Bold);
            btn3.Font1 = new System.Drawing.Font(btn1.Font1, FontStyle.Bold);
            btn4.Font1 = new System.Drawing.Font(btn1.Font1, FontStyle.Bold);
            btn5.Font1 = new System.Drawing.Font(btn1.Font1, FontStyle.Bold);
            btn6.Font1 = new System.Drawing.Font(btn1.Font1, FontStyle.Bold);

        }

        /// <summary>
        /// Case 0 re-enables all six buttons as bold and black. Cases 1 to 6 disable only the named
        /// button, in italic gray, and leave the others unchanged. Any other value does nothing. To
        /// dim several buttons, call with 0 and then once per button.
        /// </summary>
        void DimmedButton(int i)
        {

            switch (i)
            {
                case 0:

                    btn1.Enabled = true;
                    btn1.Font1 = new System.Drawing.Font(btn1.Font1, FontStyle.Bold);
                    btn1.ForeColor = Color.Black;
                    btn2.Enabled = true;
                    btn2.Font1 = new System.Drawing.Font(btn2.Font1, FontStyle.Bold);
                    btn2.ForeColor = Color.Black;
                    btn3.Enabled = true;
                    btn3.Font1 = new System.Drawing.Font(btn1.Font1, FontStyle.Bold);
                    btn3.ForeColor = Color.Black;
                    btn4.Enabled = true;
                    btn4.Font1 = new System.Drawing.Font(btn1.Font1, FontStyle.Bold);
                    btn4.ForeColor = Color.Black;
                    btn5.Enabled = true;
                    btn5.Font1 = new System.Drawing.Font(btn1.Font1, FontStyle.Bold);
                    btn5.ForeColor = Color.Black;
                    btn6.Enabled = true;
                    btn6.Font1 = new System.Drawing.Font(btn1.Font1, FontStyle.Bold);
                    btn6.ForeColor = Color.Black;
                    break;


                case 1:
                    btn1.Enabled = false;
                    btn1.Font1 = new System.Drawing.Font(btn1.Font1, FontStyle.Italic);
                    btn1.ForeColor = Color.Gray;
                    break;

                case 2:
                    btn2.Enabled = false;
                    btn2.Font1 = new System.Drawing.Font(btn2.Font1, FontStyle.Italic);
                    btn2.ForeColor = Color.Gray;
                    break;

                case 3:
                    btn3.Enabled = false;
                    btn3.Font1 = new System.Drawing.Font(btn3.Font1, FontStyle.Italic);
                    btn3.ForeColor = Color.Gray;
                    break;

                case 4:
                    btn4.Enabled = false;
                    btn4.Font1 = new System.Drawing.Font(btn4.Font1, FontStyle.Italic);
                    btn4.ForeColor = Color.Gray;
                    break;

                case 5:
                    btn5.Enabled = false;
                    btn5.Font1 = new System.Drawing.Font(btn5.Font1, FontStyle.Italic);
                    btn5.ForeColor = Color.Gray;
                    break;


                case 6:
                    btn6.Enabled = false;
                    btn6.Font1 = new System.Drawing.Font(btn6.Font1, FontStyle.Italic);
                    btn6.ForeColor = Color.Gray;
                    break;






            }




        }



        /// <summary>
        /// Only buttons 1 to 5 are handled here; 6 and any other value fall to the default and
        /// return unchanged. Each button's new font is derived from that button's own Font1.
        /// </summary>
        void SetBtnUnderline(int btn, bool status)
        {
            switch (btn)
            {
                case 1:
                    if (status)
                        btn1.Font1 = new System.Drawing.Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline);
                    else
                        btn1.Font1 = new System.Drawing.Font(btn1.Font1, FontStyle.Bold);
                    break;
                case 2:
                    if (status)
                        btn2.Font1 = new System.Drawing.Font(btn2.Font1, FontStyle.Bold | FontStyle.Underline);
                    else
                        btn2.Font1 = new System.Drawing.Font(btn2.Font1, FontStyle.Bold);
                    break;
                case 3:
                    if (status)
                        btn3.Font1 = new System.Drawing.Font(btn3.Font1, FontStyle.Bold | FontStyle.Underline);
                    else
                        btn3.Font1 = new System.Drawing.Font(btn3.Font1, FontStyle.Bold);
                    break;
                case 4:
                    if (status)
                        btn4.Font1 = new System.Drawing.Font(btn4.Font1, FontStyle.Bold | FontStyle.Underline);
                    else
                        btn4.Font1 = new System.Drawing.Font(btn4.Font1, FontStyle.Bold);
                    break;
                case 5:
                    if (status)
                        btn5.Font1 = new System.Drawing.Font(btn5.Font1, FontStyle.Bold | FontStyle.Underline);
                    else
                        btn5.Font1 = new System.Drawing.Font(btn5.Font1, FontStyle.Bold);
                    break;
                default:
                    return;

            }
        }

        /// <summary>
        /// Leaves exactly one button underlined, or none when buttonNumber is outside 1 to 6. All
        /// six fonts derive from btn1's Font1. btn1 is reassigned first, but its underline does not
        /// carry into the later buttons because each new Font sets its style outright.
        /// </summary>
        void SetButtonUnderline(int buttonNumber)
        {
            btn1.Font1 = buttonNumber == 1 ? new System.Drawing.Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new System.Drawing.Font(btn1.Font1, FontStyle.Bold);
            btn2.Font1 = buttonNumber == 2 ? new System.Drawing.Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new System.Drawing.Font(btn1.Font1, FontStyle.Bold);
            btn3.Font1 = buttonNumber == 3 ? new System.Drawing.Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new System.Drawing.Font(btn1.Font1, FontStyle.Bold);
            btn4.Font1 = buttonNumber == 4 ? new System.Drawing.Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new System.Drawing.Font(btn1.Font1, FontStyle.Bold);
            btn5.Font1 = buttonNumber == 5 ? new System.Drawing.Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new System.Drawing.Font(btn1.Font1, FontStyle.Bold);
            btn6.Font1 = buttonNumber == 6 ? new System.Drawing.Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new System.Drawing.Font(btn1.Font1, FontStyle.Bold);

        }

        #endregion

        #region Utility functions

        /// <summary>
        /// Creates a new ResourceManager for "VECTOR.Resource1" in the executing assembly on each
        /// call. GetObject returns null for an unknown name, which clears the image. An object that
        /// is not an Image makes the cast throw.
        /// </summary>
        static private void SetGuiItemBackImage(Control GuiItem, string ImgResName)
        {
            ResourceManager resources = new ResourceManager("VECTOR.Resource1", Assembly.GetExecutingAssembly());
            GuiItem.BackgroundImage = (Image)resources.GetObject(ImgResName);
        }
        /// <summary>
        /// Copies both text lines of all six buttons from menu. An empty image name clears the
        /// background, so no image from the previous menu remains.
        /// </summary>
        private void LoadMenu(Menu menu)
        {
            btn1.Text1 = menu.Btn1AStr;
            btn1.Text2 = menu.Btn1BStr;

            btn2.Text1 = menu.Btn2AStr;
            btn2.Text2 = menu.Btn2BStr;

            btn3.Text1 = menu.Btn3AStr;
            btn3.Text2 = menu.Btn3BStr;

            btn4.Text1 = menu.Btn4AStr;
            btn4.Text2 = menu.Btn4BStr;

            btn5.Text1 = menu.Btn5AStr;
            btn5.Text2 = menu.Btn5BStr;

            btn6.Text1 = menu.Btn6AStr;
            btn6.Text2 = menu.Btn6BStr;

            if (menu.Btn1ImgResName != "")
                SetGuiItemBackImage(btn1, menu.Btn1ImgResName);
            else
                btn1.BackgroundImage = null;

            if (menu.Btn2ImgResName != "")
                SetGuiItemBackImage(btn2, menu.Btn2ImgResName);
            else
                btn2.BackgroundImage = null;

            if (menu.Btn3ImgResName != "")
                SetGuiItemBackImage(btn3, menu.Btn3ImgResName);
            else
                btn3.BackgroundImage = null;

            if (menu.Btn4ImgResName != "")
                SetGuiItemBackImage(btn4, menu.Btn4ImgResName);
            else
                btn4.BackgroundImage = null;

            if (menu.Btn5ImgResName != "")
                SetGuiItemBackImage(btn5, menu.Btn5ImgResName);
            else
                btn5.BackgroundImage = null;

            if (menu.Btn6ImgResName != "")
                SetGuiItemBackImage(btn6, menu.Btn6ImgResName);
            else
                btn6.BackgroundImage = null;


        }

        /// <summary>
        /// Finds the last digit, '.' or ',' and returns everything up to and including it. For
        /// example, "12.5MHz" gives "12.5" and true, and "f=3k" gives "f=3". With no such character
        /// it returns false and an empty out_string. The text is passed to string.Format as the
        /// format, so text without braces comes back as is.
        /// </summary>
        static bool ExtractNumFromString(string input_string, out string out_string)
        {
            out_string = "";
            string num_str = "";
            bool numFounded = false;
            int startIndex_num = input_string.LastIndexOfAny(new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', '.', ',' });

            if (startIndex_num >= 0)
            {
                numFounded = true;
                num_str = input_string.Substring(0, startIndex_num + 1);
                out_string = string.Format(new CultureInfo("en-US"), num_str);
            }

            return numFounded;
        }
        /// <summary>
        /// The last 'k' or 'M' wins, and only when neither appears is the last 'H' used. The result
        /// is always one character. For example, "12.5MHz" gives "M", "1GHz" gives "H" because 'G'
        /// is not searched, and "5 mhz" gives false.
        /// </summary>
        static bool ExtractUnitMeasureFromString(string input_string, out string out_string)
        {
            out_string = "";
            string uom_str = "";
            bool uomFounded = false;


            int startIndex = input_string.LastIndexOfAny(new char[] { 'k', 'M' });

            if (startIndex >= 0)
            {
                uomFounded = true;
                uom_str = input_string.Substring(startIndex, 1);
                out_string = String.Format(new CultureInfo("en-US"), uom_str);
            }
            else
            {
                int startIndex1 = input_string.LastIndexOfAny(new char[] { 'H' });
                if (startIndex1 >= 0)
                {
                    uomFounded = true;
                    uom_str = input_string.Substring(startIndex1, 1);
                    out_string = String.Format(new CultureInfo("en-US"), uom_str);
                }
            }
            return uomFounded;
        }

        /// <summary>
        /// Each Fnull overload ignores its arguments and returns 0.
        /// </summary>
        private int Fnull()
        {
            return 0;
        }

        private int Fnull(int val)
        {
            return 0;
        }

        private int Fnull(double val)
        {
            return 0;
        }

        private int Fnull(IncrDirection IncrDir, double IncrCount)
        {
            return 0;
        }

        /// <summary>
        /// Loads a default logo and icon from the resources, then replaces both according to
        /// DeviceInfoHw.Company. Each branch also sets the picture box size and position, and the
        /// product-name label is placed after the chosen picture box.
        /// </summary>
        private void LoadLogo()
        {

            ResourceManager resources = new ResourceManager("VECTOR.Resource1", Assembly.GetExecutingAssembly());
            Bitmap logoRensara = (Bitmap)resources.GetObject("RENSARALogo");
            Icon iconrensara = (Icon)resources.GetObject("RensaRa");


            if (DeviceInfoHw.Company == "RENSARA")
            {
                logoRensara = (Bitmap)resources.GetObject("RensaRaLogo");
                pictureBox2.Size = new Size(75, 32);
                pictureBox2.Location = new Point(10, 441);

                iconrensara = (Icon)resources.GetObject("RensaRa");



            }
            else
            {
                logoRensara = (Bitmap)resources.GetObject("logoEvrivex");
                pictureBox2.Size = new Size(35, 35);
                pictureBox2.Location = new Point(10, 433);
                iconrensara = (Icon)resources.GetObject("logoeladnew");


            }
            this.Icon = iconrensara;
            // The label starts 5 pixels right of the picture box at y 448. For example, 10 + 75 +
            // 5 puts it at x 90 in the first branch, and 10 + 35 + 5 puts it at x 50 in the other.
            label1.Location = new Point(pictureBox2.Location.X + pictureBox2.Size.Width + 5, 448);
            label1.Text = DeviceInfoHw.NameProduct;
            pictureBox2.BackgroundImage = (Image)logoRensara;


        }



        #endregion
    }
}
