/*
 * Keeps a spectrum form's plot, labels and six soft buttons in step with the current settings, and
 * marshals updates that arrive from worker threads onto the UI thread. The methods ending in Cb,
 * and CalculateChStart_ChStopDelegate, check InvokeRequired and re-enter themselves through Invoke
 * or BeginInvoke, so the real work (menu loads, InitPlot, SetLabelFreqPlot,
 * CalculateChStart_ChStop) runs only on the thread that owns the controls. InitPlot rebuilds the
 * plotter state in a fixed order, then calls GestCPplot and clears the hold traces before
 * redrawing. LoadMenu, the button font helpers and SetGuiItemBackImage restyle the buttons for
 * each menu. The remaining static helpers format frequencies, parse number and unit text, and
 * serialize strings.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using System.Globalization;
using System.Resources;
using System.Reflection;

namespace VECTOR
{
    public partial class GPSMapCP : Form, IRemoteCmd
    {
        // Reload del menu - permette il reset del menu da una funzione diversa dal thread principale -
        private void LoadCP_Menu1Cb(int val)
        {
            // From a non-UI thread this re-enters itself through the form's synchronous Invoke, so
            // the second pass takes the else branch on the owning thread. Any exception from
            // Invoke is discarded, so the caller never learns whether the reload ran. The same
            // pattern is used by the other Cb methods below.
            if (btn1.InvokeRequired)
            {
                ReloadMenuDel reloadDel = new ReloadMenuDel(LoadCP_Menu1Cb);
                try
                {
                    this.Invoke(reloadDel, new Object[] { val });
                }
                catch (Exception) { }
            }
            else
            {
                LoadCP_Menu1(val);
            }
        }

        // Reload del menu setup- permette il reset del menu da una funzione diversa dal thread principale ------------
        private void LoadMenuSetupCb(int val)
        {
            if (btn1.InvokeRequired)
            {
                ReloadMenuDel reloadDel = new ReloadMenuDel(LoadMenuSetupCb);
                try
                {
                    this.Invoke(reloadDel, new Object[] { val });
                }
                catch (Exception) { }
            }
            else
            {
                LoadMenuSetup(val);
            }
        }



        // Reload del menu setup 2 - permette il reset del menu da una funzione diversa dal thread principale -------------
        private void LoadMenuSetup2Cb(int val)
        {
            if (btn1.InvokeRequired)
            {
                ReloadMenuDel reloadDel = new ReloadMenuDel(LoadMenuSetup2Cb);
                try
                {
                    this.Invoke(reloadDel, new Object[] { val });
                }
                catch (Exception) { }
            }    
            else
            {
                LoadMenuSetup2(val);
            }
        }

        // Reload del menu power - permette il reset del menu da una funzione diversa dal thread principale -------------
        private void LoadMenuPowerCb(int val)
        {
            if (btn1.InvokeRequired)
            {
                ReloadMenuDel reloadDel = new ReloadMenuDel(LoadMenuPowerCb);
                try
                {
                    this.Invoke(reloadDel, new Object[] { val });
                }
                catch (Exception) { }
            }
            else
            {
                LoadMenuPower(val);
            }
        }

        // Reload del menu Scale - permette il reset del menu da una funzione diversa dal thread principale ------------
        private void LoadScaleMenuCb(int val)
        {
            if (btn1.InvokeRequired)
            {
                ReloadMenuDel reloadDel = new ReloadMenuDel(LoadScaleMenuCb);
                try
                {
                    this.Invoke(reloadDel, new Object[] { val });
                }
                catch (Exception) { }
            }
            else
            {
                LoadMenuScale(val);
            }
        }

        /// <summary>
        /// Unlike the menu callbacks, the UI-thread branch takes no action with val: it refreshes
        /// the selected marker frequency and then moves keyboard focus to txtParamEdit so the value
        /// can be edited at once.
        /// </summary>
        private void LoadMkSelFreqCb(int val)
        {
            if (btn1.InvokeRequired)
            {
                ReloadMenuDel reloadDel = new ReloadMenuDel(LoadMkSelFreqCb);
                try
                {
                    this.Invoke(reloadDel, new Object[] { val });
                }
                catch (Exception) { }
            }
            else
            {
                DisplaySelMarkerFreq();
                this.ActiveControl = txtParamEdit;
            }
        }

        // -------------------------------
        private void InitPlotCb(bool ReInitAmplVector)
        {
            // The check is made on plotter_scan, the control that InitPlot mostly touches; the
            // bool is boxed into the argument array and passed back on the UI-thread call.
            if (plotter_scan.InvokeRequired)
            {
                PlotInitDel initDel = new PlotInitDel(InitPlotCb);
                try
                {
                    this.Invoke(initDel, new Object[] { ReInitAmplVector });
                }
                catch (Exception) { }
            }
            else
                InitPlot(ReInitAmplVector);
        }

        // ------------------------------
        private static BasicCplx[] CreateBasicCplxArray(int ArrayLength)
        {
            // Every element starts at (-200, -200), the same floor value the plot arrays use for
            // an empty trace. A length of 0 gives an empty array, and a negative length makes the
            // array allocation throw OverflowException.
            BasicCplx[] TempBasicCplx = new BasicCplx[ArrayLength];
            for (int indx = 0; indx < ArrayLength; indx++)
            {
                TempBasicCplx[indx] = new BasicCplx(-200.0, -200.0);
            }
            return TempBasicCplx;
        }

        // Formatta una frequenza data in input in una stringa
        // seguita dall'unita di misura (Hz, kHz, MHz, GHz)
        private static String FormatFreqString(int freqHz)
        {
            // Picks the largest unit the value reaches and appends it to the number with no space
            // between. Example: 2500 Hz fails the GHz and MHz tests, matches >= 1000, becomes 2.5
            // and is printed with FREQ_FORMAT_HZ followed by "kHz". 1500000000 gives 1.5 printed
            // with FREQ_FORMAT_MHZ followed by "GHz". Negative values fall through to the Hz
            // branch.
            string strFreq = "";
            double freq = (double)freqHz;
            string unit = "Hz";         // default units

            if (freqHz >= 1000000000)
            {
                freq = freqHz * 1E-09;
                unit = "GHz";
                strFreq = freq.ToString(FREQ_FORMAT_MHZ);
            }
            else if (freqHz >= freqDivisor)
            {
                freq = freqHz * MinimumSpan;
                unit = "MHz";
                strFreq = freq.ToString(FREQ_FORMAT_MHZ);
            }
            else if (freqHz >= 1000)
            {
                freq = freqHz * 0.001;
                unit = "kHz";
                strFreq = freq.ToString(FREQ_FORMAT_HZ);
            }
            else
            {
                freq = freqHz * 1.0;
                unit = "Hz";
                strFreq = freq.ToString(FREQ_FORMAT_HZ);     // Number of decimal places
            }

            strFreq += unit;

            return strFreq;
        }

        // Imposta le label che indica la frequenza
        // Metodo privato delegato
        // Da usare quando non si può chiamare la funzione
        // direttamente dal thread usato per gestire
        // l'interfaccia verso il PC
        private void SetLabelFreqPlotCb()
        {
            // InvokeRequired required compares the thread ID of the
            // calling thread to the thread ID of the creating thread.
            // If these threads are different, it returns true.
            if (this.InvokeRequired)
            {
                // PlotDel takes no arguments, so Invoke is called without an argument array. The
                // UI-thread pass always reads the current CenterFreqManual value rather than a
                // value captured at call time.
                PlotDel d = new PlotDel(SetLabelFreqPlotCb);
                try
                {
                    this.Invoke(d);
                }
                catch (Exception) { }
            }
            else
            {
                SetLabelFreqPlot(CenterFreqManual.UiVal);
            }
        }

        // ---------------------------------------------------
        private void SetLabelFreqPlot(double freq)
        {
            try
            {
                // The labels are assigned in order inside the try, so an exception (for example an
                // index outside FilterBwPresetStep or PointDivLabel) leaves the labels before it
                // updated and those after it unchanged, and the message is discarded.
                plotter_scan.PointDivString = "";

                lblFreq.Text = "CF " + freq.ToString(FREQ_FORMAT) + "MHz ";

                // The channel number is shown only when the filter step preset equals DIST_25KHz
                // and the centre frequency lies in 300 to below 400 (the same units as the "MHz"
                // label above). Otherwise the label is set to a single space.
                if (FilterBwPresetStep[BwFilterIdx.UiVal] == DIST_25KHz)
                {
                    if ((freq >= 300) && (freq < 400))
                        lblCH.Text = "Ch:" + TetraChannel.UiVal.ToString();
                    else
                        lblCH.Text = " ";
                }
                else
                {
                    lblCH.Text = " ";
                }

                lblFFTres.Text = "FFT ";

                // Only span settings 0, 1 and 2 add a resolution text; any other value leaves the
                // label reading just "FFT ".
                switch (MaxFrequencySpan.UiVal)
                {
                    case 0:
                        lblFFTres.Text += "11.7Hz/point";
                        break;
                    case 1:
                        lblFFTres.Text += "93.7Hz/point";
                        break;
                    case 2:
                        lblFFTres.Text += "375Hz/point";
                        break;
                }

                // GloabalSpan.UiVal is passed to FormatFreqString as an integer number of Hz.
                lblSpan.Text = "Span " + FormatFreqString(GloabalSpan.UiVal);
                lblAVG.Text = "AVG = " + PlotAvgDepth.UiVal;
                lblDiv.Text = PointDivLabel[SpectrumPoint.UiVal];

            }
            catch (SystemException e)
            {

                string message = e.Message;

            }
        }

        /// <summary>
        /// Computes the first and last channel numbers of the channel-power table around the centre
        /// frequency, using the same 25 kHz-step and 300 to 400 range rules as SetLabelFreqPlot.
        /// </summary>
        private void CalculateChStart_ChStop(int lenCPtab)
        {
            double cp;

            try
            {

                if (FilterBwPresetStep[BwFilterIdx.UiVal] == DIST_25KHz)
                {

                    // The offset uses integer half the table length, so odd lengths round down:
                    // lenCPtab = 5 gives 2 steps each side, and lenCPtab = 4 also gives 2. Each
                    // step is DIST_25KHz scaled by MinimumSpan into the units of CenterFreqManual.
                    cp = CenterFreqManual.UiVal - (((int)(lenCPtab) / 2) * DIST_25KHz * MinimumSpan);
                    if ((cp >= 300) && (cp < 400))
                        lblCHstart.Text = Convert.ToString(CalculateChannel(cp));
                    else
                        lblCHstart.Text = "";

                    cp = CenterFreqManual.UiVal + (((int)(lenCPtab) / 2) * DIST_25KHz * MinimumSpan);
                    if ((cp >= 300) && (cp < 400))
                        lblCHstop.Text = Convert.ToString(CalculateChannel(cp));
                    else
                        lblCHstop.Text = "";
                }
                else
                {
                    lblCHstop.Text = "";
                    lblCHstart.Text = "";
                }
            }
            catch (SystemException e)
            {
                string message = e.Message;
            }
        }


        /// <summary>
        /// Uses BeginInvoke, so from a worker thread this returns before the labels change, unlike
        /// the Cb methods, which wait through Invoke. powerChlen is captured by the anonymous
        /// delegate and used when it runs.
        /// </summary>
        private void CalculateChStart_ChStopDelegate(int powerChlen)
        {
            if (lblCHstart.InvokeRequired)
            {
                lblCHstart.BeginInvoke((MethodInvoker)delegate()
                {
                    CalculateChStart_ChStop(powerChlen);
                });
            }
            else
            {
                CalculateChStart_ChStop(powerChlen);
            }
        }

        // ---------------------------------------------------
        private void SettaPlotter()
        {
            // Sizes both plot arrays to SweepPointN.UiVal, fills X with the point index and Y with
            // the -200 floor, then sets XStop to the last index so the X axis covers every point
            // exactly once.
            plotter_scan.PlotStartPosition = PowerPlotStarPosition.Begin;
            plotter_scan.Xdata = new Double[SweepPointN.UiVal];
            plotter_scan.Ydata = new Double[SweepPointN.UiVal];

            for (int i = 0; i < SweepPointN.UiVal; i++)
            {
                plotter_scan.Xdata[i] = i;
                plotter_scan.Ydata[i] = -200;
            }

            plotter_scan.XStart = 0;
            plotter_scan.XStop = SweepPointN.UiVal - 1;
            plotter_scan.DisplayDateTime = false;
            plotter_scan.DisplayStartFreq = false;
            plotter_scan.DisplayStopFreq = true;
            // The frequency labels are refreshed here from the current centre frequency, so they
            // match the rebuilt plot without waiting for a separate label update.
            SetLabelFreqPlot(CenterFreqManual.UiVal);

            plotter_scan.ZoomEnabled = true;

            plotter_scan.DisplayMaxLev = false;
            plotter_scan.DisplayStationContactList = true;


            double RefLev = RefLevel[0].UiVal;
            double RefPos = RefPosition[0].UiVal;
            double PointPerDiv = PointPerDivPreset[0][PointPerDivIdx[0].UiVal];
        }

        // ------------------
        private void ReInitPlotterScan(int pointScan, double StartFreq)
        {
            // Sizes the arrays from PointDiv[SpectrumPoint.UiVal], the same count that InitPlot
            // halves for PointView_ToScan and that SetLabelFreqPlot uses to pick lblDiv. The point
            // count and start frequency passed in do not affect the sizes.
            plotter_scan.Xdata = new Double[PointDiv[SpectrumPoint.UiVal]];
            plotter_scan.Ydata = new Double[PointDiv[SpectrumPoint.UiVal]];

            for (int i = 0; i < PointDiv[SpectrumPoint.UiVal]; i++)
            {
                plotter_scan.Xdata[i] = i;
                plotter_scan.Ydata[i] = -200;
            }
            plotter_scan.XStart = 0;
            plotter_scan.XStop = PointDiv[SpectrumPoint.UiVal] - 1;
        }

        // Cambia grafico
        private void ChangePlotParams(int code)
        {
            // Maps a view code to the FPGA configuration value HwFpgaConfigUI: 0 gives 2, 1 gives
            // 3, 2 gives 4. Any other code leaves HwFpgaConfigUI unchanged.
            switch (code)
            {
                case 0: // SCAN e DEMOD
                    HwFpgaConfigUI = 2;

                    break;
                case 1: // ANALYZE BAND
                    HwFpgaConfigUI = 3;

                    break;
                case 2: // ANALYZE ZOOM
                    HwFpgaConfigUI = 4;

                    break;
            }
        }

        private void InitPlot(bool ReInitAmplVector)
        {
            try
            {
                // Only a true argument reallocates the data arrays. Otherwise the existing arrays
                // are kept and only display settings are reset.
                if (ReInitAmplVector)
                    ReInitPlotterScan(ScanPointN.UiVal, StartFrequency.UiVal);

                // A fresh station list and a battery report buffer of REPORT_SIZE bytes replace
                // whatever the plotter held before.
                plotter_scan.StationContactList = new System.Collections.Generic.List<StationContact>();

                plotter_scan.InfoBatteria = new byte[REPORT_SIZE];

                // Level, scale and position are always taken from index 0 of the per-trace
                // settings arrays.
                plotter_scan.RefLevel = RefLevel[0].UiVal;
                plotter_scan.PointPerDiv = PointPerDivPreset[0][PointPerDivIdx[0].UiVal];
                plotter_scan.RefPosition = RefPosition[0].UiVal;

                plotter_scan.DataFormat = TracePwrUnitsVector;
                plotter_scan.EnableBigFont_PointPreDiv = true;
                plotter_scan.ViewScanFreq = false;
                // The scan view point is set to the middle of the trace, for example 512 when
                // PointDiv gives 1024 points.
                plotter_scan.PointView_ToScan = PointDiv[SpectrumPoint.UiVal] / 2;

                // The zoom parameters are applied before the first RedrawGrid so the grid is drawn
                // with them.
                ChangePlotParamsZoom();

                plotter_scan.RedrawGrid();

                plotter_scan.startFreqString = "";
                plotter_scan.stopFreqString = "";

                double freqPerDivX = (StopFrequency.UiVal - StartFrequency.UiVal) / (double)plotter_scan.DivX;
                plotter_scan.ViewTrigger = false;


                plotter_scan.CPgridColor = CPcolorList[CPColor.UiVal];
                plotter_scan.CPlblColor = CPcolorList[CPColor.UiVal];

                // Resetting the peak level to the -200 floor lets the next real sample become the
                // new maximum.
                plotter_scan.MaxLevelPloted = -200;

                // The channel-power mode is applied after the CP colours are set, so enabling CP
                // here draws in the chosen colour.
                GestCPplot();

                plotter_scan.ViewMinMaxHold = true;

                plotter_scan.EnMinHold = EnMinHold;
                plotter_scan.EnMaxHold = EnMaxHold;
                plotter_scan.EnCPMaxHold = EnMaxHold;
                plotter_scan.EnCPMinHold = EnMinHold;

                // The flags are set so that the demod path starts new max and min hold traces, and
                // PlotArrayFull = false marks the data buffer as not yet filled. InitData,
                // RedrawGrid and Refresh come last so the cleared data is what gets drawn. Any
                // SystemException in this sequence is discarded, leaving the plotter partly
                // initialised.
                ResetMaxHoldFlag_Demod = true;
                ResetMinHoldFlag_Demod = true;

                PlotArrayFull = false;
                plotter_scan.InitData();
                plotter_scan.RedrawGrid();
                plotter_scan.Refresh();
            }
            catch (SystemException) { }
        }

        private void GestCPplot()
        {
            // CP_ModeView values other than the three listed leave the plotter's CP settings
            // unchanged.
            switch (CP_ModeView)
            {
                case CP_View.Disable:
                    plotter_scan.EnableCP = false;
                    break;
                case CP_View.Single:
                    plotter_scan.EnableCP = true;
                    plotter_scan.ViewMultiCP = false;
                    break;
                case CP_View.Multi:
                    plotter_scan.EnableCP = true;
                    plotter_scan.ViewMultiCP = true;

                    // Per-channel labels are drawn in multi mode only when the span is below
                    // 500000, which FormatFreqString shows as 500kHz. Wider spans hide them.
                    if (GloabalSpan.UiVal < 500000)
                        plotter_scan.ViewMultiCPLbl = true;
                    else
                        plotter_scan.ViewMultiCPLbl = false;

                    break;

            }
        }

        /// <summary>
        /// Copies the raw UTF-16 code units, two bytes per char, in the process's memory byte
        /// order, with no length prefix or terminator. Example: "abc" gives 6 bytes. A null string
        /// throws.
        /// </summary>
        private static byte[] SerializeString(String str)
        {
            byte[] bytes = new byte[str.Length * sizeof(char)];
            Buffer.BlockCopy(str.ToCharArray(), 0, bytes, 0, bytes.Length);
            return bytes;
        }

        private void ClearButtonUnderline()
        {
            // Every button is given a bold font built from btn1's font, so all six share btn1's
            // family and size and lose any underline.
            btn1.Font1 = new System.Drawing.Font(btn1.Font1, System.Drawing.FontStyle.Bold);
            btn2.Font1 = new System.Drawing.Font(btn1.Font1, System.Drawing.FontStyle.Bold);
            btn3.Font1 = new System.Drawing.Font(btn1.Font1, System.Drawing.FontStyle.Bold);
            btn4.Font1 = new System.Drawing.Font(btn1.Font1, System.Drawing.FontStyle.Bold);
            btn5.Font1 = new System.Drawing.Font(btn1.Font1, System.Drawing.FontStyle.Bold);
            btn6.Font1 = new System.Drawing.Font(btn1.Font1, System.Drawing.FontStyle.Bold);
        }
        
        private void DimmedButton(int i)    
        {
            // Case 0 re-enables all six buttons in bold black. Cases 1 to 6 grey out and disable
            // just that one button in italic and leave the others as they are. Any other value
            // changes nothing.
            switch (i)
            {
                // Nessun bottone in grigio
                case 0: btn1.Enabled = true;
                    btn1.Font1 = new System.Drawing.Font(btn1.Font1, FontStyle.Bold);
                    btn1.ForeColor = Color.Black;

                    btn2.Enabled = true;
                    btn2.Font1 = new System.Drawing.Font(btn2.Font1, FontStyle.Bold);
                    btn2.ForeColor = Color.Black;
                    
                    btn3.Enabled = true;
                    // From btn3 onward the bold font is built from btn1's font, not from the
                    // button's own font.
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
                // Bottone in grigio selezionato
                case 1: btn1.Enabled = false; btn1.Font1 = new System.Drawing.Font(btn1.Font1, FontStyle.Italic); btn1.ForeColor = Color.Gray; break;
                case 2: btn2.Enabled = false; btn2.Font1 = new System.Drawing.Font(btn2.Font1, FontStyle.Italic); btn2.ForeColor = Color.Gray; break;
                case 3: btn3.Enabled = false; btn3.Font1 = new System.Drawing.Font(btn3.Font1, FontStyle.Italic); btn3.ForeColor = Color.Gray; break;
                case 4: btn4.Enabled = false; btn4.Font1 = new System.Drawing.Font(btn4.Font1, FontStyle.Italic); btn4.ForeColor = Color.Gray; break;
                case 5: btn5.Enabled = false; btn5.Font1 = new System.Drawing.Font(btn5.Font1, FontStyle.Italic); btn5.ForeColor = Color.Gray; break;
                case 6: btn6.Enabled = false; btn6.Font1 = new System.Drawing.Font(btn6.Font1, FontStyle.Italic); btn6.ForeColor = Color.Gray; break;
                default: break;
            }
        }

        private void SetBtnUnderline(int btn, bool status)
        {
            // Each case rebuilds the button's font from its own current font, bold with or without
            // underline. Only buttons 1 to 5 are handled, so a request for button 6 falls to
            // default and changes nothing.
            switch (btn)
            {
                case 1: btn1.Font1 = status ? new System.Drawing.Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new System.Drawing.Font(btn1.Font1, FontStyle.Bold); break;
                case 2: btn2.Font1 = status ? new System.Drawing.Font(btn2.Font1, FontStyle.Bold | FontStyle.Underline) : new System.Drawing.Font(btn2.Font1, FontStyle.Bold); break;
                case 3: btn3.Font1 = status ? new System.Drawing.Font(btn3.Font1, FontStyle.Bold | FontStyle.Underline) : new System.Drawing.Font(btn3.Font1, FontStyle.Bold); break;
                case 4: btn4.Font1 = status ? new System.Drawing.Font(btn4.Font1, FontStyle.Bold | FontStyle.Underline) : new System.Drawing.Font(btn4.Font1, FontStyle.Bold); break;
                case 5: btn5.Font1 = status ? new System.Drawing.Font(btn5.Font1, FontStyle.Bold | FontStyle.Underline) : new System.Drawing.Font(btn5.Font1, FontStyle.Bold); break;
                default: break;
            }
        }

        // ----------------------------
        private void SetButtonUnderline(int buttonNumber)
        {
            // Only the button whose number matches is underlined; the other five become plain
            // bold. All six are built from btn1's font, and a number outside 1 to 6 clears every
            // underline.
            btn1.Font1 = new System.Drawing.Font((buttonNumber == 1) ? btn1.Font1 : btn1.Font1, ((buttonNumber == 1) ? FontStyle.Bold | FontStyle.Underline : FontStyle.Bold));
            btn2.Font1 = new System.Drawing.Font((buttonNumber == 2) ? btn1.Font1 : btn1.Font1, ((buttonNumber == 2) ? FontStyle.Bold | FontStyle.Underline : FontStyle.Bold));
            btn3.Font1 = new System.Drawing.Font((buttonNumber == 3) ? btn1.Font1 : btn1.Font1, ((buttonNumber == 3) ? FontStyle.Bold | FontStyle.Underline : FontStyle.Bold));
            btn4.Font1 = new System.Drawing.Font((buttonNumber == 4) ? btn1.Font1 : btn1.Font1, ((buttonNumber == 4) ? FontStyle.Bold | FontStyle.Underline : FontStyle.Bold));
            btn5.Font1 = new System.Drawing.Font((buttonNumber == 5) ? btn1.Font1 : btn1.Font1, ((buttonNumber == 5) ? FontStyle.Bold | FontStyle.Underline : FontStyle.Bold));
            btn6.Font1 = new System.Drawing.Font((buttonNumber == 6) ? btn1.Font1 : btn1.Font1, ((buttonNumber == 6) ? FontStyle.Bold | FontStyle.Underline : FontStyle.Bold));
        }

        // ----------------------------------------
        private static void SetGuiItemBackImage(Control GuiItem, String ImgResName)
        {
            // A new ResourceManager is created on each call and looks the name up in the
            // assembly's embedded resource set. GetObject returns null for an unknown name, which
            // clears the background, and a resource that is not an Image makes the cast throw.
            var rm = new System.Resources.ResourceManager("VECTOR.Resource1", Assembly.GetExecutingAssembly());
            GuiItem.BackgroundImage = (System.Drawing.Image)rm.GetObject(ImgResName);
        }

        // Carica la definizione dei menu 
        private void LoadMenu(Menu menu)
        {
            // Each button gets two lines of text from the menu definition, A for the first and B
            // for the second.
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

            // carica le immagini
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

        private static bool ExtractNumFromString(string input_string, out string out_string)
        {
            out_string = "";
            string num_string = "";
            bool NumberPresent = false;
            // Finds the last digit, '.' or ',' and keeps everything up to and including it, so any
            // trailing unit text is cut off. Example: "12.5MHz" gives "12.5" and true. A string
            // with none of these characters, including an empty one, gives "" and false.
            int indx = input_string.LastIndexOfAny(new Char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', '.', ',' });

            if (indx >= 0)
            {
                NumberPresent = true;
                num_string = input_string.Substring(0, (indx + 1));
                // The kept text is passed to string.Format as the format string with no arguments
                // and an en-US culture.
                out_string = string.Format(new System.Globalization.CultureInfo("en-US"), num_string);
            }
            return NumberPresent;
        }


        // Estrae la misura della grandezza dalla stringa data in input
        private static bool ExtractUnitMeasureFromString(string input_string, out string out_string)
        {
            out_string = "";
            string uom_string = "";
            bool UnitMeasurePresent = false;
            // Takes the last 'k' or 'M' as a one-character unit. Example: "12.5MHz" gives "M".
            int indx = input_string.LastIndexOfAny(new Char[] { 'k', 'M' });
            int indx_start = 0;

            if (indx >= 0)
            {
                UnitMeasurePresent = true;
                uom_string = input_string.Substring(indx, 1);
                out_string = string.Format(new System.Globalization.CultureInfo("en-US"), uom_string);
            }
            else
            {
                // When neither 'k' nor 'M' is present, the first character of the input is
                // returned and the result is still true, so the return value is true in both
                // branches.
                UnitMeasurePresent = true;
                uom_string = input_string.Substring(indx_start, 1);
                out_string = string.Format(new System.Globalization.CultureInfo("en-US"), uom_string);
            }

            return UnitMeasurePresent;
        }

        /// <summary>
        /// These overloads ignore their arguments and return 0, giving a do-nothing target for each
        /// of the four parameter shapes.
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

        private void LoadLogo()
        {
            // The logo and icon loaded here are replaced in both branches below, so these lookups
            // do not determine the result.
            var rm = new System.Resources.ResourceManager("VECTOR.Resource1", Assembly.GetExecutingAssembly());
            Bitmap logoimg = (System.Drawing.Bitmap)rm.GetObject("RENSARALogo");
            Icon iconimg = (System.Drawing.Icon)rm.GetObject("RensaRa");

            // The branch is chosen by an exact, case-sensitive match on DeviceInfoHw.Company. Each
            // branch sets its own logo, box size, position and window icon.
            if (DeviceInfoHw.Company == "RENSARA")
            {
                logoimg = (System.Drawing.Bitmap)rm.GetObject("RensaRaLogo");
                pictureBox2.Size = new System.Drawing.Size(75, 32);
                pictureBox2.Location = new System.Drawing.Point(10, 441);
                iconimg = (System.Drawing.Icon)rm.GetObject("RensaRa");
            }
            else
            {
                logoimg = (System.Drawing.Bitmap)rm.GetObject("logoEvrivex");
                pictureBox2.Size = new System.Drawing.Size(35, 35);
                pictureBox2.Location = new System.Drawing.Point(10, 433);
                iconimg = (System.Drawing.Icon)rm.GetObject("logoeladnew");
            }

            this.Icon = iconimg;

            // The product-name label is placed 5 pixels to the right of the logo box, so it
            // follows whichever size and position the branch above chose.
            label1.Location = new System.Drawing.Point(pictureBox2.Location.X + pictureBox2.Size.Width + 5, 448);
            label1.Text = DeviceInfoHw.NameProduct;
            pictureBox2.BackgroundImage = logoimg;
        }
    }
}
