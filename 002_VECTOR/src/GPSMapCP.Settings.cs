/*
 * Saves and restores this form's user settings in XML files under the device folder, and routes
 * function and arrow keys to the active menu. SwSettingsLoad reads the GPSM section key by key
 * into fields and controls. It hands control updates to the UI thread when called from another
 * thread, then recomputes the dependent views. If loading fails, it can apply defaults, write the
 * file with SwSettingsSave and reload once. Side files keep knob, hardware and service flags, and
 * their loaders rewrite a file with fixed values whenever reading throws. SwSettingsCheck and
 * CheckTraces pull out-of-range values back to defaults.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace VECTOR
{
    public partial class GPSMapCP : Form
    {
        #region GUI delegate

        /// <summary>
        /// Colours BtnH3 by mode: 1 gives a red background with dim gray text, and any other value
        /// gives dim gray with snow text. From a worker thread the change is queued with
        /// BeginInvoke, so it can happen after this method has returned.
        /// </summary>
        private void UpdateBtnColorDelegate(int mode)
        {
            // The invoker variable only holds the lambda passed to BeginInvoke and is not read
            // afterwards.
            MethodInvoker updateBtnColorThreadAction = null;
            if (BtnH3.InvokeRequired)
            {
                BtnH3.BeginInvoke(updateBtnColorThreadAction = () =>
                {
                    if (mode == 1)
                    {
                        BtnH3.BackColor = Color.Red;
                        BtnH3.ForeColor = Color.DimGray;
                    }
                    else
                    {
                        BtnH3.BackColor = Color.DimGray;
                        BtnH3.ForeColor = Color.Snow;

                    }
                });
            }
            else
            {
                // Same colour rule as the queued branch, applied directly because the caller is
                // already on the control's thread.
                if (mode == 1)
                {
                    BtnH3.BackColor = Color.Red;
                    BtnH3.ForeColor = Color.DimGray;
                }
                else
                {
                    BtnH3.BackColor = Color.DimGray;
                    BtnH3.ForeColor = Color.Snow;

                }
            }
        }


        #endregion

        private void CheckSettingsDirectory()
        {
            // The folder is created when absent, so later reads and writes of Settings.xml in it
            // do not fail on a missing directory.
            string folderPath = DeviceInfoHw.FolderPath;

            if (!Directory.Exists(folderPath))
            {
                Directory.CreateDirectory(folderPath);
            }

            // Only the path is set here, and the file itself is not touched.
            SettingFilePath = Path.Combine(folderPath, "Settings.xml");
        }

        /// <summary>
        /// SaveOnLoadException chooses between self-repair and a message box on failure, and
        /// DefaultPresetFlg decides whether defaults are applied before that repair save.
        /// </summary>
        private void SwSettingsLoad(string FilePath, bool SaveOnLoadException, bool DefaultPresetFlg)
        {
            try
            {
                // A malformed or unreadable file makes this constructor throw straight into the
                // catch below, before any field changes.
                Xmlconfig settings = new Xmlconfig(FilePath, false);

                MethodInvoker _setVisibleGrid = null;
                MethodInvoker _enableVisibleHKeyboard = null;
                MethodInvoker _disableVisibleHKeyboard = null;

                MethodInvoker _setCursor = null;

                // Any missing or malformed key throws out of this block to the catch. Fields set
                // before the failing key keep their new values, and the rest keep their old ones.
                // Missing keys read as 0 or empty, so a file without this mode's section (written by
                // another mode) is sent to the catch here.
                if (!settings.ExistNode("//GPSM"))
                    throw new FileNotFoundException("No GPSM settings", FilePath);
                // Start and stop are rebuilt from the strings GetSettingsString wrote, so the two
                // methods must keep the same text format.
                StartFrequency.LoadFromString(settings.Settings["GPSM"]["FREQ"]["START"].Value);
                StopFrequency.LoadFromString(settings.Settings["GPSM"]["FREQ"]["STOP"].Value);

                // The stored flag maps true to ON and false to OFF, the reverse of the comparison
                // SwSettingsSave writes.
                TraceStateVector = settings.Settings["GPSM"]["TRACE"]["STATE"].boolValue ? TraceState.ON : TraceState.OFF;

                TraceFormatVector = GetTraceFormat(settings.Settings["GPSM"]["TRACE"]["FORMATNB"].intValue);
                // The reference level is stored in single precision and widened back to double
                // here, so a value read back can differ slightly from the one saved.
                RefLevel[0].UiVal = Convert.ToDouble(settings.Settings["GPSM"]["TRACE"]["REFLEVEL"].floatValue);
                // Position was saved as an int cast, so a fractional position such as 5.5 comes
                // back as 5.
                RefPosition[0].UiVal = Convert.ToDouble(settings.Settings["GPSM"]["TRACE"]["POSITION"].intValue);
                PointPerDivIdx[0].UiVal = settings.Settings["GPSM"]["TRACE"]["SCALEIDX"].intValue;

                TraceDisplayModeVector =
                    GetTraceDisplayMode(settings.Settings["GPSM"]["TRACE"]["DISPLAYMODE"].intValue);

                BwFilterIdx.UiVal = settings.Settings["GPSM"]["SETUP"]["BANDWIDTHINDEX"].intValue;
                SweepPointN.UiVal = settings.Settings["GPSM"]["SETUP"]["SWEEPPOINTS"].intValue;
                // Runs with the sweep point count just read, so it must stay after the SWEEPPOINTS
                // read.
                SearchInPointNumberArray(SweepPointN.UiVal);

                
                UIResfreshTime.UiVal = settings.Settings["GPSM"]["SETUP"]["REFRESHTIME"].intValue;

                PrintScreenDir = settings.Settings["GPSM"]["SETUP"]["PRINTSCREENDIR"].Value;
                TraceDir = settings.Settings["GPSM"]["SETUP"]["TRACEDIR"].Value;
                ReportDir = settings.Settings["GPSM"]["SETUP"]["REPORTDIR"].Value;

                StepKnobRatio.LoadFromString(settings.Settings["GPSM"]["FREQ"]["STEPKNOBRATIO"].Value);

                #region Keyboard
                // Only the exact text "on" enables the on-screen keyboard, and any other value,
                // including an empty one, turns it off.
                if (settings.Settings["GPSM"]["FREQ"]["SCREENKEYBOARD"].Value == "on")
                {
                    EnableOnScreenKeyboard = true;

                    // The picture box is shown or hidden through BeginInvoke when this runs off
                    // the UI thread; the flag itself is set at once on the calling thread.
                    if (pictureBoxKeyboard.InvokeRequired)
                    {
                        pictureBoxKeyboard.BeginInvoke(_enableVisibleHKeyboard = () =>
                        {
                            pictureBoxKeyboard.Visible = true;
                        });
                    }
                    else
                    {
                        pictureBoxKeyboard.Visible = true;
                    }

                }
                else
                {
                    EnableOnScreenKeyboard = false;

                    if (pictureBoxKeyboard.InvokeRequired)
                    {
                        pictureBoxKeyboard.BeginInvoke(_disableVisibleHKeyboard = () =>
                        {
                            pictureBoxKeyboard.Visible = false;
                        });
                    }
                    else
                    {
                        pictureBoxKeyboard.Visible = false;
                    }



                }
                #endregion

                // The value is copied into a local so the queued lambda applies the value read
                // now.
                bool valCursor = settings.Settings["GPSM"]["SETUP"]["CURSOR"].boolValue;

                if (pictureBoxKeyboard.InvokeRequired)
                {
                    plotter_scan.BeginInvoke(_setCursor = () =>
                    {
                        plotter_scan.CursorStringEnabled = valCursor;
                    });
                }
                else
                {
                    plotter_scan.CursorStringEnabled = valCursor;
                }

                // FreqMode is stored as an int and read back as one; SwSettingsSave casts it
                // explicitly when writing.
                FreqMode = settings.Settings["GPSM"]["SETUP"]["FREQMODE"].intValue;

                RealTimePointUpdate = settings.Settings["GPSM"]["SETUP"]["RTPE"].boolValue;

                SwapMode = settings.Settings["GPSM"]["SETUP"]["SWAPIQ"].boolValue;

                OffsetHzFreq.UiVal = settings.Settings["GPSM"]["SETUP"]["OFFSETFREQ"].intValue;

                // The manual centre is loaded before ConvertCh_to_Freq and
                // CheckStartStop_daCenter, which run with the frequencies read so far.
                CenterFreqManual.LoadFromString(settings.Settings["GPSM"]["FREQ"]["CENTERMANUAL"].Value);
                ConvertCh_to_Freq(0);
                CheckStartStop_daCenter();

                //Update from settings.xml
                EnableAntennaFact = settings.Settings["GPSM"]["SETUP"]["ENATENNACORR"].boolValue;
                Units_dBm = settings.Settings["GPSM"]["SETUP"]["UNITS"].boolValue;
                AntennaGain.LoadFromString(settings.Settings["GPSM"]["SETUP"]["ANTENNAGAIN"].Value);
                EnMinHold = settings.Settings["GPSM"]["SETUP"]["ENMINHOLD"].boolValue;
                EnMaxHold = settings.Settings["GPSM"]["SETUP"]["ENMAXHOLD"].boolValue;
                // The int is cast to CP_Table with no range check, so an unknown number becomes an
                // unnamed enum value.
                EnableTableCP = (CP_Table)settings.Settings["GPSM"]["SETUP"]["CPTABLE"].intValue;
                PlotAvgDepth.UiVal = settings.Settings["GPSM"]["SETUP"]["AVGDEPTH"].intValue;

                GloabalSpan.UiVal = settings.Settings["GPSM"]["SETUP"]["GLOABALSPAN"].intValue;

                // A null or empty operator is replaced by a single space, and that space is what
                // the next save writes back.
                if ((settings.Settings["GPSM"]["SETUP"]["OPERATOR"].Value != null) &&
                    (settings.Settings["GPSM"]["SETUP"]["OPERATOR"].Value != ""))
                {
                    Operator = settings.Settings["GPSM"]["SETUP"]["OPERATOR"].Value;
                }
                else
                {
                    Operator = " ";

                }

                // The label gets the final value, so it shows the space rather than empty text
                // when no operator is stored.
                lblOperator.Text = Operator;

                // Same rule as the operator: empty or null becomes a single space. The site value
                // only goes into Company and updates no label here.
                if ((settings.Settings["GPSM"]["SETUP"]["SITE"].Value != null) &&
                    (settings.Settings["GPSM"]["SETUP"]["SITE"].Value != ""))
                {
                    Company = settings.Settings["GPSM"]["SETUP"]["SITE"].Value;
                }
                else
                {
                    Company = " ";

                }

                CPColor.UiVal = settings.Settings["GPSM"]["SETUP"]["CPCOLOR"].intValue;

                // The grid's visibility is computed inside the lambda, so when queued,
                // SetVisibleGrid runs on the UI thread after CPCOLOR has been set.
                if (gridCPmap.InvokeRequired)
                {
                    gridCPmap.BeginInvoke(_setVisibleGrid = () =>
                    {
                        gridCPmap.Visible = SetVisibleGrid();
                    });
                }
                else
                {
                    gridCPmap.Visible = SetVisibleGrid();
                }


                String MKParam;
                // Keys MK0 to MK7 each restore one marker by index, the inverse of
                // GenerateMkStatusString in SwSettingsSave.
                for (int i = 0; i < 8; i++)
                {

                    MKParam = string.Format("MK{0}", i);
                    LoadMkStatusFromString(settings.Settings["GPSM"]["SETUP"][MKParam].Value, i);

                }

                CP_ModeView = (CP_View)settings.Settings["GPSM"]["SETUP"]["CPMODE"].intValue;
                CP_StepDeg.UiVal = settings.Settings["GPSM"]["SETUP"]["CPSTEPDEG"].intValue;
                // The label shows the step followed by a degree sign, for example 15 gives "15°".
                lblAntDir.Text = CP_StepDeg.UiVal.ToString() + "°";

                AutoCorrectionFreq = settings.Settings["GPSM"]["SETUP"]["FREQCORRECTION"].boolValue;

                EnableAutoTaraturaIniziale = settings.Settings["GPSM"]["SETUP"]["AUTOTARINITIAL"].boolValue;

                // Cast without a range check, like CPMODE above.
                CP_ModeType = (CP_Mode)settings.Settings["GPSM"]["SETUP"]["CPTYPE"].intValue;
                CP_Time.UiVal = settings.Settings["GPSM"]["SETUP"]["CPTIME"].intValue;

                Ground_Height.UiVal = settings.Settings["GPSM"]["SETUP"]["GROUNDH"].intValue;
                // Height is shown in centimetres, for example 120 gives "120 cm".
                lblGroundH.Text = Ground_Height.UiVal.ToString() + " cm";

                // Same empty-to-space rule as operator and site, and the result goes straight to
                // lblAntModel.
                if ((settings.Settings["GPSM"]["SETUP"]["ANTMOD"].Value != null) &&
                    (settings.Settings["GPSM"]["SETUP"]["ANTMOD"].Value != ""))
                {
                    AntennaModel = settings.Settings["GPSM"]["SETUP"]["ANTMOD"].Value;
                }
                else
                {
                    AntennaModel = " ";

                }

                lblAntModel.Text = AntennaModel;
                ActiveAutoLog = settings.Settings["GPSM"]["SETUP"]["AUTOSAVE"].boolValue;


                // The button caption combines a fixed prefix with the text from Table_CP_lbl for
                // the table just loaded.
                BtnH1.Text = "CP TAB " + Table_CP_lbl();




                // These recalculations run only after every key has loaded, so they see the
                // complete new state.
                ViewFormat();
                FoundSpanListIdx();
                // The conversion and start/stop check run a second time, now after
                // FoundSpanListIdx has run.
                ConvertCh_to_Freq(0);
                CheckStartStop_daCenter();
                ResizePlotterPanorama();

                CheckSpanDLL();

                LoadColorCP();
            }
            catch (Exception ex)
            {
                // Repair path: optionally reset to defaults, write every current field to the file
                // so each key exists, then reload with both flags false. A second failure
                // therefore shows a message instead of recursing. For example, a file without a
                // GPSM node is written out with the current values and then loaded again.
                if (SaveOnLoadException)
                {
                    if (DefaultPresetFlg)
                    {
                        SaveDefaultPreset();
                    }
                    // SwSettingsSave catches and reports its own errors, so a failed write still
                    // leads on to the reload, which then reports its own error.
                    SwSettingsSave(FilePath);
                    SwSettingsLoad(FilePath, false, false);
                }
                else
                {
                    string msg = "Load settings error\n" + ex.Message;

                    MessageBox.Show(msg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Sets default values in memory only and writes nothing; SwSettingsLoad's repair path
        /// saves them right after.
        /// </summary>
        private void SaveDefaultPreset()
        {
               // Start is fixed at 1.0 and the centre is the midpoint. For example, a stop of 3001
               // gives a centre of (3001 + 1) / 2 = 1501.
               StartFrequency.UiVal = 1.0;
               StopFrequency.UiVal = StopFrequencyFromFileDefault;
               CenterFreqManual.UiVal = (StopFrequency.UiVal + StartFrequency.UiVal) / 2;
               FreqMode = 0;
               TraceStateVector = TraceState.ON;
               TraceMeasVector = TraceMeas.S21;
               TraceFormatVector = TraceFormat.LogMag;

            // Both loops run a single pass, so only trace index 0 is reset.
            for (int i = 0; i < 1; i++)
               {
                   TraceDisplayModeVector = TraceDisplayMode.Data;

                for (int j = 0; j < 1; j++)
                {
                    RefLevel[j].UiVal = 0.0;
                    RefPosition[j].UiVal = 5.0;
                    PointPerDivIdx[j].UiVal = 3;
                }
               }

            
               BwFilterIdx.UiVal = 5;
               // The filter bandwidth comes from preset index 5, so FilterBwPreset must hold at
               // least six entries.
               Filter_Bw.UiVal = FilterBwPreset[BwFilterIdx.UiVal];
               SweepPointN.UiVal = SweepPointNumberPreset[0];
               UIResfreshTime.UiVal = VNA_CMD_GET_HWOPTIONS;

            // All eight markers are disabled at 1500 MHz, log-magnitude in dB, and then only
            // marker 0 is enabled and selected.
            for (int q = 0; q < 8; q++)
            {
                markers[q].Enabled = false;
                markers[q].Selected = false;
                markers[q].AbscissaValue = 1500;
                markers[q].AbscissaUnit = "MHz";
                markers[q].OrdinateUnit = "dB";
                markers[q].FormatType = Marker.FormatTypeEnum.LOG_MAG;
            }
            markers[0].Enabled = true;
            markers[0].Selected = true;

               PrintScreenDir = DefaultPrintScreenDir;
               TraceDir = DefaultTraceDir;
               ReportDir = DefaultReportDir;

               StepKnobRatio.UiVal = PointPerDivDefaultPlot3;

               // The flag and the picture box are both set to visible, matching the "on" state
               // SwSettingsLoad would apply.
               EnableOnScreenKeyboard = true;
               pictureBoxKeyboard.Visible = true;

               EnableAntennaFact = false;
               Units_dBm = true;
               AntennaGain.UiVal = 0.0;

        }

        /// <summary>
        /// Writes each key SwSettingsLoad reads into the GPSM section. A reload after a successful
        /// save therefore finds every key, which the load repair path relies on.
        /// </summary>
        private void SwSettingsSave(string FilePath)
        {
            try
            {
                // The second constructor argument here differs from the one used for loading.
                Xmlconfig settings = new Xmlconfig(FilePath, true);

                settings.Settings["GPSM"]["FREQ"]["START"].Value = StartFrequency.GetSettingsString();
                settings.Settings["GPSM"]["FREQ"]["STOP"].Value = StopFrequency.GetSettingsString();

                settings.Settings["GPSM"]["TRACE"]["STATE"].boolValue = (TraceStateVector == TraceState.ON);

                // The trace format is stored as a number from GetFormatNumber and turned back into
                // a format by GetTraceFormat on load.
                settings.Settings["GPSM"]["TRACE"]["FORMATNB"].intValue = GetFormatNumber(TraceFormatVector);
                // Narrowed to float, matching the floatValue read on load.
                settings.Settings["GPSM"]["TRACE"]["REFLEVEL"].floatValue = (float)RefLevel[0].UiVal;
                settings.Settings["GPSM"]["TRACE"]["POSITION"].intValue = (int)RefPosition[0].UiVal;
                settings.Settings["GPSM"]["TRACE"]["SCALEIDX"].intValue = (int)PointPerDivIdx[0].UiVal;
                settings.Settings["GPSM"]["TRACE"]["DISPLAYMODE"].intValue = Convert.ToInt32(TraceDisplayModeVector);

                settings.Settings["GPSM"]["SETUP"]["BANDWIDTHINDEX"].intValue = BwFilterIdx.UiVal;
                settings.Settings["GPSM"]["SETUP"]["SWEEPPOINTS"].intValue = SweepPointN.UiVal;
                
                settings.Settings["GPSM"]["SETUP"]["REFRESHTIME"].intValue = UIResfreshTime.UiVal;

                settings.Settings["GPSM"]["SETUP"]["PRINTSCREENDIR"].Value = PrintScreenDir;
                settings.Settings["GPSM"]["SETUP"]["TRACEDIR"].Value = TraceDir;
                settings.Settings["GPSM"]["SETUP"]["REPORTDIR"].Value = ReportDir;

                settings.Settings["GPSM"]["FREQ"]["STEPKNOBRATIO"].Value = StepKnobRatio.GetSettingsString();

                // The keyboard flag is saved as the text "on" or "off", not as a boolean, because
                // the loader compares against "on".
                if (EnableOnScreenKeyboard)
                {
                    settings.Settings["GPSM"]["FREQ"]["SCREENKEYBOARD"].Value = "on";
                }
                else
                {
                    settings.Settings["GPSM"]["FREQ"]["SCREENKEYBOARD"].Value = "off";
                }


                // The cursor flag is read from the plotter control itself, not from a field.
                settings.Settings["GPSM"]["SETUP"]["CURSOR"].boolValue = plotter_scan.CursorStringEnabled;
                settings.Settings["GPSM"]["SETUP"]["FREQMODE"].intValue = (int)FreqMode;
                settings.Settings["GPSM"]["SETUP"]["RTPE"].boolValue = RealTimePointUpdate;
                settings.Settings["GPSM"]["SETUP"]["SWAPIQ"].boolValue = SwapMode;
                settings.Settings["GPSM"]["SETUP"]["OFFSETFREQ"].intValue = OffsetHzFreq.UiVal;

                settings.Settings["GPSM"]["FREQ"]["CENTERMANUAL"].Value = CenterFreqManual.GetSettingsString();

                settings.Settings["GPSM"]["SETUP"]["ENATENNACORR"].boolValue = EnableAntennaFact;
                settings.Settings["GPSM"]["SETUP"]["UNITS"].boolValue = Units_dBm;
                settings.Settings["GPSM"]["SETUP"]["ANTENNAGAIN"].Value = AntennaGain.GetSettingsString();
                settings.Settings["GPSM"]["SETUP"]["ENMINHOLD"].boolValue = EnMinHold;
                settings.Settings["GPSM"]["SETUP"]["ENMAXHOLD"].boolValue = EnMaxHold;
                settings.Settings["GPSM"]["SETUP"]["CPTABLE"].intValue = (int)EnableTableCP;
                settings.Settings["GPSM"]["SETUP"]["AVGDEPTH"].intValue = PlotAvgDepth.UiVal;
                settings.Settings["GPSM"]["SETUP"]["GLOABALSPAN"].intValue = GloabalSpan.UiVal;

                settings.Settings["GPSM"]["SETUP"]["OPERATOR"].Value = Operator;
                settings.Settings["GPSM"]["SETUP"]["SITE"].Value = Company;

                settings.Settings["GPSM"]["SETUP"]["CPCOLOR"].intValue = CPColor.UiVal;

                settings.Settings["GPSM"]["SETUP"]["ANTMOD"].Value = AntennaModel;

                settings.Settings["GPSM"]["SETUP"]["AUTOSAVE"].boolValue = ActiveAutoLog;

                // One string per marker, MK0 to MK7, built by GenerateMkStatusString and parsed by
                // LoadMkStatusFromString.
                String MKParam;
                for (int i = 0; i < 8; i++)
                {

                    MKParam = string.Format("MK{0}", i);
                    settings.Settings["GPSM"]["SETUP"][MKParam].Value = GenerateMkStatusString(i);
                }

                settings.Settings["GPSM"]["SETUP"]["CPMODE"].intValue = (int)CP_ModeView;
                settings.Settings["GPSM"]["SETUP"]["CPSTEPDEG"].intValue = CP_StepDeg.UiVal;

                settings.Settings["GPSM"]["SETUP"]["FREQCORRECTION"].boolValue = AutoCorrectionFreq;

                settings.Settings["GPSM"]["SETUP"]["AUTOTARINITIAL"].boolValue = EnableAutoTaraturaIniziale;

                settings.Settings["GPSM"]["SETUP"]["CPTYPE"].intValue = (int)CP_ModeType;
                settings.Settings["GPSM"]["SETUP"]["CPTIME"].intValue = CP_Time.UiVal;

                settings.Settings["GPSM"]["SETUP"]["GROUNDH"].intValue = Ground_Height.UiVal;

                // Nothing reaches disk until this call, so an exception in any earlier assignment
                // leaves the file as it was.
                settings.Save(FilePath);
            }
            catch (Exception ex)
            {
                // Errors are shown and swallowed, so callers cannot tell whether the save
                // succeeded.
                string msg = "Save settings error\n" + ex.Message;

                MessageBox.Show(msg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// A missing or unreadable Kn00.xml is recreated with USEKNOB=1 and true is returned, the value
        /// the new file holds; true is also returned when the file cannot be written.
        /// </summary>
        private bool LoadUseKnobStatus()
        {
            // Starts true so that any failed read falls back to the knob being in use.
            bool RetVal = true;
            string folderPath = DeviceInfoHw.FolderPath;
            string UseKeyPath = Path.Combine(folderPath, "Kn00.xml");

            try
            {
                Xmlconfig Useknob = new Xmlconfig(UseKeyPath, false);
                // Only the exact integer 1 counts as enabled, and any other stored value gives
                // false.
                RetVal = Useknob.Settings["USEKNOB"].intValue == 1;
            }
            catch (Exception)
            {
                // The file is rewritten with USEKNOB=1 so that the next start reads the same value
                // returned here.
                SaveUseKeyboardStatus();
                RetVal = true;
            }

            return RetVal;
        }

        private bool LoadUseHwStatus()
        {
            // Same pattern as LoadUseKnobStatus, applied to Kn01.xml and its USEHW key.
            bool RetVal = true;
            string folderPath = DeviceInfoHw.FolderPath;
            string UseHwPath = Path.Combine(folderPath, "Kn01.xml");

            try
            {
                Xmlconfig Usehw = new Xmlconfig(UseHwPath, false);
                RetVal = Usehw.Settings["USEHW"].intValue == 1;
            }
            catch (Exception)
            {
                // Rewritten with USEHW=1 so that later reads agree with the true returned here.
                SaveUseHwStatus();
                RetVal = true;
            }

            return RetVal;
        }

        /// <summary>
        /// Always writes 1; this method has no way to store the disabled state.
        /// </summary>
        private void SaveUseKeyboardStatus()
        {
            string folderPath = DeviceInfoHw.FolderPath;
            string UseKeyPath = Path.Combine(folderPath, "Kn00.xml");

            try
            {
                // Failures are shown in a message box and not rethrown, so LoadUseKnobStatus still
                // returns true when this fails.
                Xmlconfig Useknob = new Xmlconfig(UseKeyPath, true);
                Useknob.Settings["USEKNOB"].intValue = 1;
                Useknob.Save(UseKeyPath);
            }
            catch (Exception ex)
            {
                string msg = string.Format("SaveUseKeyboardStatus error:\n{0}", ex.Message);

                MessageBox.Show(msg);
            }


        }

        /// <summary>
        /// Counterpart for Kn01.xml, which also writes only the value 1.
        /// </summary>
        private void SaveUseHwStatus()
        {
            string folderPath = DeviceInfoHw.FolderPath;
            string UseHwPath = Path.Combine(folderPath, "Kn01.xml");

            try
            {
                Xmlconfig Usehw = new Xmlconfig(UseHwPath, true);
                Usehw.Settings["USEHW"].intValue = 1;
                Usehw.Save(UseHwPath);
            }
            catch (Exception ex)
            {
                string msg = string.Format("SaveUseHwStatus error:\n{0}", ex.Message);

                MessageBox.Show(msg);
            }


        }

        private bool LoadDebugStatus()
        {
            // Starts false, so debug mode stays off whenever Srv01.xml cannot be read.
            bool RetVal = false;

            string folderPath = DeviceInfoHw.FolderPath;

            string UserLevel = Path.Combine(folderPath, "Srv01.xml");

            try
            {
                Xmlconfig settings = new Xmlconfig(UserLevel, false);

                // Only an exact match with this fixed string enables debug mode.
                RetVal = (settings.Settings["ServiceStatus"].Value == "<DEBUG_SERVICE_PASSWORD>");
            }
            catch (Exception)
            {
                // Any read failure rewrites Srv01.xml with "None" in both keys, which also clears
                // the battery and service flags that the other loaders read from this file.
                SaveServiceStatus();
                RetVal = false;
            }

            return RetVal;
        }
        /// <summary>
        /// Appends a line to LogDebugFile only when DebugMode is set, and otherwise does nothing.
        /// </summary>
        private void WriteDebug(string txt)
        {

            if (DebugMode)
            {
                // The mutex lets only one thread append at a time. The finally block releases it
                // even when opening or writing the file throws.
                MutexDebug.WaitOne();
                try
                {
                    using (TextWriter tw = new StreamWriter(LogDebugFile, true))
                    {
                        // The stamp is the short time without a date, and the extra "\n" plus
                        // WriteLine leave a blank line after each entry.
                        tw.WriteLine(DateTime.Now.ToShortTimeString() + " " + txt + "\n");
                    }
                }
                finally
                {
                    MutexDebug.ReleaseMutex();
                }


            }
        }

        /// <summary>
        /// Reads the ServiceStatusBat key of the same Srv01.xml, where only "enable" turns battery
        /// logging on.
        /// </summary>
        private bool LoadBatteryDebugStatus()
        {
            bool RetVal = false;

            string folderPath = DeviceInfoHw.FolderPath;

            string UserLevel = Path.Combine(folderPath, "Srv01.xml");

            try
            {
                Xmlconfig settings = new Xmlconfig(UserLevel, false);

                RetVal = (settings.Settings["ServiceStatusBat"].Value == "enable");
            }
            catch (Exception)
            {
                // The reset writes "None" to both keys, so a failure here also clears
                // ServiceStatus.
                SaveServiceStatus();
                RetVal = false;
            }

            return RetVal;
        }

        /// <summary>
        /// Logs one CSV line of decoded battery data at most about once a minute. It needs
        /// DebugBatteryMode, at least two bytes and a nonzero first byte.
        /// </summary>
        private void WriteBatteryDebug(byte[] InfoBatteria)
        {

            if (DebugBatteryMode && InfoBatteria.Length > 1)
            {
                if (InfoBatteria[0] != 0)
                {
                    // The interval is measured from the last write. For example, with calls every
                    // second, a line is written on roughly every 61st call after the stopwatch
                    // restarts.
                    if (logBatStopWatch.ElapsedMilliseconds > 60000)
                    {
                        logBatStopWatch.Stop();

                        string sLine = "";

                        using (TextWriter tw = new StreamWriter(LogDebugBatFile, true))
                        {
                            string[] info = plotter_scan.DecodeBatteryInfo(InfoBatteria);

                            // The line is the full date-time followed by each decoded field, each
                            // with a trailing comma, so the line ends in a comma.
                            sLine = DateTime.Now.ToString() + ",";
                            for (int j = 0; j < info.Length; j++)
                            {
                                sLine = sLine + info[j] + ",";
                            }

                            tw.WriteLine(sLine);

                        }

                        // A new stopwatch replaces the old one, so the next 60-second wait starts
                        // after this write.
                        logBatStopWatch = new Stopwatch();
                        logBatStopWatch.Start();

                    }
                }

            }
        }


        /// <summary>
        /// Uses the same file and key as LoadDebugStatus but a different expected string, so for
        /// one file at most one of the two can return true.
        /// </summary>
        private bool LoadServiceStatus()
        {
            bool RetVal = false;

            string folderPath = DeviceInfoHw.FolderPath;

            string UserLevel = Path.Combine(folderPath, "Srv01.xml");

            try
            {
                Xmlconfig settings = new Xmlconfig(UserLevel, false);

                RetVal = (settings.Settings["ServiceStatus"].Value == "<SERVICE_PASSWORD>");
            }
            catch (Exception)
            {
                // As in the other Srv01.xml loaders, a read failure resets both keys to "None" and
                // returns false.
                SaveServiceStatus();
                RetVal = false;
            }

            return RetVal;
        }

        /// <summary>
        /// Writes "None" to both service keys, which makes all three Srv01.xml loaders return
        /// false.
        /// </summary>
        private void SaveServiceStatus()
        {
            string folderPath = DeviceInfoHw.FolderPath;

            string UserLevel = Path.Combine(folderPath, "Srv01.xml");

            try
            {
                Xmlconfig settings = new Xmlconfig(UserLevel, true);
                settings.Settings["ServiceStatus"].Value = "None";
                settings.Settings["ServiceStatusBat"].Value = "None";
                settings.Save(UserLevel);
            }
            catch (Exception ex)
            {
                string msg = string.Format("SaveServiceStatus error:\n{0}", ex.Message);

                MessageBox.Show(msg);
            }
        }

        /// <summary>
        /// Resets out-of-range values after loading. Each frequency must lie within MinFreq to
        /// MaxFreq, and start must be below stop.
        /// </summary>
        private void SwSettingsCheck()
        {
            if ((StartFrequency.UiVal < MinFreq) || (StartFrequency.UiVal > MaxFreq))
            {
                StartFrequency.UiVal = 1.0;
            }

            if ((StopFrequency.UiVal < MinFreq) || (StopFrequency.UiVal > MaxFreq))
            {
                StopFrequency.UiVal = StopFrequencyDefault;
            }

            // Checked after the separate range resets. For example, an in-range start of 5 with a
            // stop of 3 sets both back to 1.0 and StopFrequencyDefault.
            if (StartFrequency.UiVal >= StopFrequency.UiVal)
            {
                StartFrequency.UiVal = 1.0;
                StopFrequency.UiVal = StopFrequencyDefault;
            }

            // Only index 0 gets past the guard in CheckTraces, so the calls with 1 to 3 return
            // without changes.
            CheckTraces(0);
            CheckTraces(1);
            CheckTraces(2);
            CheckTraces(3);

            // The index must be usable with FilterBwPreset, so anything outside 0 to Length - 1
            // falls back to 0.
            if ((BwFilterIdx.UiVal < 0) || (BwFilterIdx.UiVal >= FilterBwPreset.Length))
            {
                BwFilterIdx.UiVal = 0;
            }

            // Sweep points must lie between 11 and SweepPointNMax, or SweepPointNDefault is used.
            if ((SweepPointN.UiVal < 11) || (SweepPointN.UiVal > SweepPointNMax))
            {
                SweepPointN.UiVal = SweepPointNDefault;
            }

        }

        private void CheckTraces(int i)
        {
            // Any index other than 0 returns at once.
            if ((i < 0) || (i >= 1))
            {
                return;
            }

            // The array slot for the reference and scale checks below comes from GetTraceMeasId
            // with the current format.
            int k = GetTraceMeasId(TraceFormatVector);

            if (!Enum.IsDefined(typeof(TraceState), TraceStateVector))
            {
                TraceStateVector = TraceState.OFF;
            }

            if (!Enum.IsDefined(typeof(TraceMeas), TraceMeasVector))
            {
                TraceMeasVector = TraceMeas.Unassigned;
            }

            // Undefined enum values first become Unassigned, and are then replaced by S11 for the
            // measurement and LogMag for the format.
            if (!Enum.IsDefined(typeof(TraceFormat), TraceFormatVector))
            {
                TraceFormatVector = TraceFormat.Unassigned;
            }

            if (TraceMeasVector == TraceMeas.Unassigned)
            {
                TraceMeasVector = TraceMeas.S11;
            }

            if (TraceFormatVector == TraceFormat.Unassigned)
            {
                TraceFormatVector = TraceFormat.LogMag;
            }

            // Only LogMag, Phase, Smith and SWR are kept; any other defined format becomes LogMag.
            if ((TraceFormatVector != TraceFormat.LogMag) && (TraceFormatVector != TraceFormat.Phase) &&
                (TraceFormatVector != TraceFormat.Smith) && (TraceFormatVector != TraceFormat.SWR))
            {
                TraceFormatVector = TraceFormat.LogMag;
            }

            // The reference level is range-checked only in LogMag; a level below -200 or above
            // RefLevelDbMax becomes RefLevelDefault.
            if (TraceFormatVector == TraceFormat.LogMag)
            {
                if ((RefLevel[k].UiVal < -200.0) || (RefLevel[k].UiVal > RefLevelDbMax))
                {
                    RefLevel[k].UiVal = RefLevelDefault;
                }
            }

            // Positions outside 0 to 8 are set to 8, the top of that range.
            if ((RefPosition[k].UiVal < 0) || (RefPosition[k].UiVal > 8))
            {
                RefPosition[k].UiVal = 8;
            }

            if (TraceFormatVector == TraceFormat.LogMag)
            {
                // For LogMag, an out-of-range scale index is set to the last entry of
                // PointPerDiv_LogMag.
                if ((PointPerDivIdx[k].UiVal < 0) || (PointPerDivIdx[k].UiVal > (PointPerDiv_LogMag.Length - 1)))
                {
                    PointPerDivIdx[k].UiVal = PointPerDiv_LogMag.Length - 1;
                }
            }
        }

        private TraceDisplayMode GetTraceDisplayMode(int val)
        {
            TraceDisplayMode RetVal;

            // Plain cast with no validation, so any stored int is accepted, even one with no named
            // member.
            RetVal = (TraceDisplayMode)(val);

            return RetVal;
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            bool RetVal;

            // Before the form has loaded, false is returned without calling the base, so no
            // shortcut or default dialog handling runs.
            if (!FormLoaded)
                return false;

            // A key that ManageKeyShortcut handles and reports as handled is consumed; any other
            // key goes on to the base handling.
            RetVal = ManageKeyShortcut(keyData);

            if (RetVal)
                return RetVal;

            return base.ProcessDialogKey(keyData);

        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (!FormLoaded)
                return false;

            // Masking with KeyCode drops modifier bits, so Shift+Up or Ctrl+Down also step the
            // current menu by 1.
            if ((keyData & Keys.KeyCode) == Keys.Up)
            {
                CurrentMenu.UpArrFunction.Invoke(1);

                // Returning true stops further processing of Up and Down, so the arrow cases in
                // ManageKeyShortcut matter only when it is called directly.
                return true;
            }
            else if ((keyData & Keys.KeyCode) == Keys.Down)
            {
                CurrentMenu.DownArrFunction.Invoke(1);

                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);

        }

        public bool ManageKeyShortcut(Keys keyData)
        {
            bool RetVal = false;
            // The key data, modifier bits included, is compared as an integer with one fixed value
            // before the switch runs.
            int x = Convert.ToInt32(keyData);

            if (x == 131144)
            {
                // That key runs the current menu's enter action with a very small argument and
                // then focuses and selects the edit box if it has text.
                CurrentMenu.EnterFunction.Invoke(0.000001);
                if (txtParamEdit.Text != "")
                {
                    ActiveControl = txtParamEdit;
                    txtParamEdit.SelectAll();
                }
                RetVal = true;
            }

            // Cases match the whole key data, so a function key pressed with a modifier falls
            // through every case.
            switch (keyData)
            {
                // F1, F3 and F8 open their menus but leave RetVal false, so ProcessDialogKey also
                // passes these keys to the base handling.
                case Keys.F1:

                    LoadMenuMode1(0);


                    break;

                case Keys.F2:
                    LoadMenuFreqMode(0);

                    RetVal = true;
                    break;

                case Keys.F3:
                    LoadMenuLogGPS(0);

                    break;

                case Keys.F4:
                    LoadCP_Menu1(0);
                    RetVal = true;
                    break;

                case Keys.F5:
                    LoadMenuTrace(0);

                    RetVal = true;
                    break;

                case Keys.F6:
                    LoadMenuUtility(0);

                    RetVal = true;
                    break;

                case Keys.F7:
                    LoadMenuSetup(0);

                    RetVal = true;
                    break;

                case Keys.F8:
                    LoadMenuNormalMarker_1();
                    break;

                // F9, F10 and Right do nothing and leave RetVal false, unless the earlier
                // fixed-value match set it.
                case Keys.F9:
                    break;

                case Keys.F10:
                    break;

                case Keys.F11:
                    ManageAssistant();
                    RetVal = true;
                    break;

                // F12 starts SoftClose and marks the key as handled.
                case Keys.F12:
                    SoftClose();
                    RetVal = true;
                    break;

                case Keys.Up:
                    CurrentMenu.UpArrFunction.Invoke(1);
                    RetVal = true;

                    break;

                case Keys.Down:
                    CurrentMenu.DownArrFunction.Invoke(1);
                    RetVal = true;

                    break;

                case Keys.Right:
                    break;
            }

            return RetVal;
        }
    }
}
