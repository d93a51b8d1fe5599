/*
 * Fills the plotter and the six soft-key buttons of the form from the form's own fields. InitPlot
 * copies the sweep frequencies, per-trace scale settings, unit labels and header strings into
 * plotter1 and then redraws it. SetTraceControl handles a trace selection: it recolours the four
 * trace buttons, marks the selected curve on the plotter, and then either switches an OFF trace
 * on, ending with InitPlot(false) so the existing data arrays are kept, or reloads the active
 * menu. The menu helpers load btn1 to btn6 from a Menu object and set their text, image, font
 * style, colour and enabled state, while SetTraceCursor turns a flat point index into a cursor
 * position on each matching trace.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using System.Reflection;
using System.Globalization;

namespace VECTOR
{
    public partial class VnaForm : Form, IRemoteCmd
    {
        /// <summary>
        /// Pushes the current sweep and trace settings into plotter1. With ReInitAmplVector true,
        /// the four data arrays and four reference arrays are replaced by new ones sized to the new
        /// frequency table; with false, the existing arrays are left as they are, even if the table
        /// length has changed. Any SystemException is written to WriteDebug and swallowed, so the
        /// plotter can be left with only the steps before the failure applied.
        /// </summary>
        private void InitPlot(bool ReInitAmplVector)
        {
            try
            {
                // A new zero-filled buffer of REPORT_SIZE bytes replaces the previous one on every
                // call.
                plotter1.InfoBatteria = new byte[REPORT_SIZE];
                plotter1.FrequencyVector = this.GenerateFreqTable();
                // UiVal is in MHz and the plotter takes Hz, so 1.5 becomes 1500000.
                // Convert.ToUInt32 rounds to the nearest integer and throws OverflowException for
                // a negative value or one above uint.MaxValue; that exception ends up in the catch
                // below.
                plotter1.FreqStart = (Convert.ToUInt32(StartFrequency.UiVal * 1000000.0));
                plotter1.FreqStop = (Convert.ToUInt32(StopFrequency.UiVal * 1000000.0));

                if (ReInitAmplVector)
                {
                    // There is one array per trace slot, each with one point per frequency, for
                    // both the live data and the reference data.
                    plotter1.YdataList = new List<BasicCplx[]>();
                    plotter1.YdataList.Add(CreateBasicCplxArray(plotter1.FrequencyVector.Length));
                    plotter1.YdataList.Add(CreateBasicCplxArray(plotter1.FrequencyVector.Length));
                    plotter1.YdataList.Add(CreateBasicCplxArray(plotter1.FrequencyVector.Length));
                    plotter1.YdataList.Add(CreateBasicCplxArray(plotter1.FrequencyVector.Length));

                    plotter1.YrefList = new List<BasicCplx[]>();
                    plotter1.YrefList.Add(CreateBasicCplxArray(plotter1.FrequencyVector.Length));
                    plotter1.YrefList.Add(CreateBasicCplxArray(plotter1.FrequencyVector.Length));
                    plotter1.YrefList.Add(CreateBasicCplxArray(plotter1.FrequencyVector.Length));
                    plotter1.YrefList.Add(CreateBasicCplxArray(plotter1.FrequencyVector.Length));
                }

                // Curve[i] is the measurement id for trace i's format. It is the first index into
                // the RefLevel, RefPosition and PointPerDivIdx tables, so each trace reads the
                // scale stored for its own format and slot.
                int[] Curve = new int[4];
                Curve[0] = GetTraceMeasId(TraceFormatVector[0]);
                Curve[1] = GetTraceMeasId(TraceFormatVector[1]);
                Curve[2] = GetTraceMeasId(TraceFormatVector[2]);
                Curve[3] = GetTraceMeasId(TraceFormatVector[3]);

                plotter1.RefLevel = new double[4];
                plotter1.PointPerDiv = new double[4];
                plotter1.RefPosition = new double[4];
                for (int i = 0; i < 4; i++)
                {
                    plotter1.RefLevel[i] = RefLevel[Curve[i], i].UiVal;
                    // PointPerDivIdx holds an index into the preset list for that format, not a
                    // value. For example, a stored index of 2 picks the third entry of
                    // PointPerDivPreset[Curve[i]].
                    plotter1.PointPerDiv[i] = PointPerDivPreset[Curve[i]][PointPerDivIdx[Curve[i], i].UiVal];
                    plotter1.RefPosition[i] = RefPosition[Curve[i], i].UiVal;

                    plotter1.TraceStatusVector[i] = TraceStateVector[i];
                    plotter1.TraceDisplayModeVector[i] = TraceDisplayModeVector[i];
                    plotter1.TraceFormatVector[i] = TraceFormatVector[i];
                    plotter1.TraceMeasVector[i] = TraceMeasVector[i];
                }

                // The bound here is TraceStateVector.Length, not 4, so MeasUnitStr,
                // TraceFormatVector and TraceMeasVector must be at least that long.
                for (int i = 0; i < TraceStateVector.Length; i++)
                {
                    plotter1.MeasUnitStr[i] = GetTraceFormatUnit(TraceFormatVector[i], TraceMeasVector[i]);
                }

                // FreqMode 0 labels the axis with start and stop, and 1 labels it with center and
                // span. Any other value leaves the previous strings in place.
                if (FreqMode == 0)
                {
                    plotter1.StartFreqString = string.Format("Start {0}MHz", StartFrequency.UiVal.ToString("##0.######"));
                    plotter1.StopFreqString = string.Format("Stop {0}MHz", StopFrequency.UiVal.ToString("##0.######"));
                }
                if (FreqMode == 1)
                {
                    plotter1.StartFreqString = string.Format("Center {0}MHz", CenterFrequency.UiVal.ToString("##0.######"));
                    plotter1.StopFreqString = string.Format("Span {0}MHz", FrequencySpan.UiVal.ToString("##0.######"));
                }

                // The step per division always comes from start and stop, whatever the FreqMode.
                // For example, 1 to 101 MHz with a DivX of 10 gives "10MHz/div".
                double tmp = (StopFrequency.UiVal - StartFrequency.UiVal) / plotter1.DivX;
                plotter1.MHzPerDivString = string.Format("{0}MHz/div", tmp.ToString("##0.########"));

                // OutputPower is derived here and not read from the user: it is the level at 0 dB
                // attenuation minus the attenuation, so 5 minus 20 gives -15.
                OutputPower.UiVal = OutputPowerAtAttenuation0dB - OutputPowerAttenuation.UiVal;

                plotter1.PowerString = this.FormatPowerLevelForPlot(OutputPower.UiVal);
                plotter1.FilterBwString = this.FormatFilterBwt();
                plotter1.FilterBwAvgString = this.FormatFilterBwtAvg();
                // The grid is rebuilt with the new scale and labels before Refresh asks for the
                // repaint.
                plotter1.RedrawGrid();
                plotter1.Refresh();
            }
            catch (SystemException ex)
            {
                this.WriteDebug("InitPlot: " + ex.Message);
            }
        }

        /// <summary>
        /// Returns the bracketed axis unit for a trace format. LinMag, Real and Imm show ohms only
        /// when the measurement is Z; otherwise they get an empty string, which differs from the
        /// "[]" returned for Unassigned and unknown formats.
        /// </summary>
        private string GetTraceFormatUnit(TraceFormat format, TraceMeas measure)
        {
            string unit = "";
            switch (format)
            {
                case TraceFormat.Delay: unit = "[ns]"; break;
                case TraceFormat.Phase: unit = "[°]"; break;
                case TraceFormat.LogMag: unit = "[dB]"; break;
                case TraceFormat.SWR: unit = "[SWR]"; break;
                case TraceFormat.LinMag:
                case TraceFormat.Real:
                case TraceFormat.Imm: unit = (measure == TraceMeas.Z) ? "[Ω]" : ""; break;
                case TraceFormat.Unassigned: unit = "[]"; break;
                default: unit = "[]"; break;
            }
            return unit;
        }

        /// <summary>
        /// PointIdx indexes four consecutive blocks of FreqTable.Length points in the order S11,
        /// S21, S22, S12. With 201 points, index 450 falls in 402 to 602, so the measurement is S22
        /// and the local index is 48. An index at or past 4 × length leaves the measurement
        /// Unassigned with index 0, so only traces whose measurement is Unassigned then get a
        /// cursor, at point 0.
        /// </summary>
        private void SetTraceCursor(int PointIdx)
        {
            int TraceCursorCurveIdx = 0;
            TraceMeas TraceCursorCurveMeas = TraceMeas.Unassigned;
            if (PointIdx < FreqTable.Length)
            {
                TraceCursorCurveMeas = TraceMeas.S11;
                TraceCursorCurveIdx = PointIdx;
            }
            if (PointIdx >= FreqTable.Length && PointIdx < (2 * FreqTable.Length))
            {
                TraceCursorCurveMeas = TraceMeas.S21;
                TraceCursorCurveIdx = (PointIdx - FreqTable.Length);
            }
            if (PointIdx >= 2 * FreqTable.Length && PointIdx < (3 * FreqTable.Length))
            {
                TraceCursorCurveMeas = TraceMeas.S22;
                TraceCursorCurveIdx = (PointIdx - (2 * FreqTable.Length));
            }
            if (PointIdx >= 3 * FreqTable.Length && PointIdx < (4 * FreqTable.Length))
            {
                TraceCursorCurveMeas = TraceMeas.S12;
                TraceCursorCurveIdx = (PointIdx - (3 * FreqTable.Length));
            }

            // All cursors are cleared first, so after this call only the traces matching the new
            // point show one.
            Array.Clear(plotter1.TraceCursorEnabledVector, 0, plotter1.TraceCursorEnabledVector.Length);
            Array.Clear(plotter1.TraceCursorIndexVector, 0, plotter1.TraceCursorIndexVector.Length);

            for (int i = 0; i < plotter1.TraceMeasVector.Length; i++)
            {
                if (plotter1.TraceMeasVector[i] == TraceCursorCurveMeas)
                {
                    plotter1.TraceCursorEnabledVector[i] = true;
                    plotter1.TraceCursorIndexVector[i] = TraceCursorCurveIdx;
                }
                else if (plotter1.TraceMeasVector[i] == TraceMeas.Z && TraceCursorCurveMeas == TraceMeas.S11)
                {
                    // A trace showing Z also takes the cursor when the point falls in the S11
                    // block, at the same local index.
                    plotter1.TraceCursorEnabledVector[i] = true;
                    plotter1.TraceCursorIndexVector[i] = TraceCursorCurveIdx;
                }
            }
        }

        /// <summary>
        /// Resets all six buttons to plain bold, which drops any underline or italic. Every new
        /// font is built from btn1.Font1, so all six take its family and size.
        /// </summary>
        private void ClearButtonUnderline()
        {
            btn1.Font1 = new Font(btn1.Font1, FontStyle.Bold);
            btn2.Font1 = new Font(btn1.Font1, FontStyle.Bold);
            btn3.Font1 = new Font(btn1.Font1, FontStyle.Bold);
            btn4.Font1 = new Font(btn1.Font1, FontStyle.Bold);
            btn5.Font1 = new Font(btn1.Font1, FontStyle.Bold);
            btn6.Font1 = new Font(btn1.Font1, FontStyle.Bold);
        }

        /// <summary>
        /// Case 0 re-enables all six buttons in bold black. Cases 1 to 6 disable only that button
        /// and show it in gray italic; any other value does nothing. Dimming adds up, so calling 2
        /// and then 3 leaves both buttons disabled until a call with 0.
        /// </summary>
        private void DimmedButton(int i)
        {
            switch (i)
            {
                case 0: // ALL ENABLE
                    btn1.Enabled = true;
                    btn1.Font1 = new Font(btn1.Font1, FontStyle.Bold);
                    btn1.ForeColor = Color.Black;
                    btn2.Enabled = true;
                    btn2.Font1 = new Font(btn2.Font1, FontStyle.Bold);
                    btn2.ForeColor = Color.Black;
                    btn3.Enabled = true;
                    btn3.Font1 = new Font(btn1.Font1, FontStyle.Bold);
                    btn3.ForeColor = Color.Black;
                    btn4.Enabled = true;
                    btn4.Font1 = new Font(btn1.Font1, FontStyle.Bold);
                    btn4.ForeColor = Color.Black;
                    btn5.Enabled = true;
                    btn5.Font1 = new Font(btn1.Font1, FontStyle.Bold);
                    btn5.ForeColor = Color.Black;
                    btn6.Enabled = true;
                    btn6.Font1 = new Font(btn1.Font1, FontStyle.Bold);
                    btn6.ForeColor = Color.Black;
                    break;
                case 1:
                    btn1.Enabled = false;
                    btn1.Font1 = new Font(btn1.Font1, FontStyle.Italic);
                    btn1.ForeColor = Color.Gray;
                    break;
                case 2:
                    btn2.Enabled = false;
                    btn2.Font1 = new Font(btn2.Font1, FontStyle.Italic);
                    btn2.ForeColor = Color.Gray;
                    break;
                case 3:
                    btn3.Enabled = false;
                    btn3.Font1 = new Font(btn3.Font1, FontStyle.Italic);
                    btn3.ForeColor = Color.Gray;
                    break;
                case 4:
                    btn4.Enabled = false;
                    btn4.Font1 = new Font(btn4.Font1, FontStyle.Italic);
                    btn4.ForeColor = Color.Gray;
                    break;
                case 5:
                    btn5.Enabled = false;
                    btn5.Font1 = new Font(btn5.Font1, FontStyle.Italic);
                    btn5.ForeColor = Color.Gray;
                    break;
                case 6:
                    btn6.Enabled = false;
                    btn6.Font1 = new Font(btn6.Font1, FontStyle.Italic);
                    btn6.ForeColor = Color.Gray;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Underlines button btn in bold when status is true, and sets it back to plain bold
        /// otherwise. Only buttons 1 to 5 are handled, the other buttons are not touched, and any
        /// other number does nothing.
        /// </summary>
        private void SetBtnUnderline(int btn, bool status)
        {
            switch (btn)
            {
                case 1:
                    btn1.Font1 = (status == true) ? new Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(btn1.Font1, FontStyle.Bold);
                    break;
                case 2:
                    btn2.Font1 = (status == true) ? new Font(btn2.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(btn2.Font1, FontStyle.Bold);
                    break;
                case 3:
                    btn3.Font1 = (status == true) ? new Font(btn3.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(btn3.Font1, FontStyle.Bold);
                    break;
                case 4:
                    btn4.Font1 = (status == true) ? new Font(btn4.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(btn4.Font1, FontStyle.Bold);
                    break;
                case 5:
                    btn5.Font1 = (status == true) ? new Font(btn5.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(btn5.Font1, FontStyle.Bold);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Underlines only buttonNumber and sets every other button to plain bold, so 0 or any
        /// number outside 1 to 6 clears every underline. All six fonts are built from btn1.Font1.
        /// </summary>
        private void SetButtonUnderline(int buttonNumber)
        {
            btn1.Font1 = (buttonNumber == 1) ? new Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(btn1.Font1, FontStyle.Bold);
            btn2.Font1 = (buttonNumber == 2) ? new Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(btn1.Font1, FontStyle.Bold);
            btn3.Font1 = (buttonNumber == 3) ? new Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(btn1.Font1, FontStyle.Bold);
            btn4.Font1 = (buttonNumber == 4) ? new Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(btn1.Font1, FontStyle.Bold);
            btn5.Font1 = (buttonNumber == 5) ? new Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(btn1.Font1, FontStyle.Bold);
            btn6.Font1 = (buttonNumber == 6) ? new Font(btn1.Font1, FontStyle.Bold | FontStyle.Underline) : new Font(btn1.Font1, FontStyle.Bold);
        }

        /// <summary>
        /// Looks up ImgResName in the VECTOR.Resource1 resources of the running assembly. A name
        /// that is not found gives null from GetObject, which clears the background. An object that
        /// is not an Image makes the cast throw InvalidCastException.
        /// </summary>
        private static void SetGuiItemBackImage(Control GuiItem, string ImgResName)
        {
            ResourceManager rm = new ResourceManager("VECTOR.Resource1", Assembly.GetExecutingAssembly());
            GuiItem.BackgroundImage = (Image)rm.GetObject(ImgResName);
        }

        /// <summary>
        /// Copies both text lines of each of the six buttons from the menu. An empty image name
        /// clears that button's background instead of looking up a resource, so a menu with no
        /// image never keeps the previous menu's image.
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
            {
                SetGuiItemBackImage(btn1, menu.Btn1ImgResName);
            }
            else
            {
                btn1.BackgroundImage = null;
            }

            if (menu.Btn2ImgResName != "")
            {
                SetGuiItemBackImage(btn2, menu.Btn2ImgResName);
            }
            else
            {
                btn2.BackgroundImage = null;
            }

            if (menu.Btn3ImgResName != "")
            {
                SetGuiItemBackImage(btn3, menu.Btn3ImgResName);
            }
            else
            {
                btn3.BackgroundImage = null;
            }

            if (menu.Btn4ImgResName != "")
            {
                SetGuiItemBackImage(btn4, menu.Btn4ImgResName);
            }
            else
            {
                btn4.BackgroundImage = null;
            }

            if (menu.Btn5ImgResName != "")
            {
                SetGuiItemBackImage(btn5, menu.Btn5ImgResName);
            }
            else
            {
                btn5.BackgroundImage = null;
            }

            if (menu.Btn6ImgResName != "")
            {
                SetGuiItemBackImage(btn6, menu.Btn6ImgResName);
            }
            else
            {
                btn6.BackgroundImage = null;
            }
        }

        /// <summary>
        /// TraceSelected is 1-based. An even zero-based index (traces 1 and 3) becomes the left
        /// selection and an odd one (traces 2 and 4) the right, so trace 4 gives index 3 and sets
        /// CurveSelectedRightIdx. An OFF trace is switched on, its menu and button text are
        /// refreshed, SetMeasFlag is raised and InitPlot(false) updates the labels without
        /// replacing the data arrays. A trace that is already on just reloads the menu for
        /// SelectedMenu, falling back to the trace menu.
        /// </summary>
        private void SetTraceControl()
        {
            try
            {
                SetTraceBtns();

                int curveIdx = TraceSelected - 1;
                if (curveIdx % 2 == 0)
                    plotter1.CurveSelectedLeftIdx = curveIdx;
                else
                    plotter1.CurveSelectedRightIdx = curveIdx;

                plotter1.RedrawGrid();

                if (TraceStateVector[TraceSelected - 1] == TraceState.OFF)
                {
                    TraceStateVector[TraceSelected - 1] = TraceState.ON;
                    ShowTrace(TraceSelected - 1);
                    LoadMenuTrace(0);
                    UpdateTraceButtonText();
                    SetMeasFlag = true;
                    SetPlotGridType();
                    InitPlot(false);
                }
                else
                {
                    switch (SelectedMenu)
                    {
                        case MenuList.SCALE:
                            LoadMenuScale(1);
                            break;
                        case MenuList.TRACE:
                            LoadMenuTrace(0);
                            break;
                        case MenuList.MARKER_NORMAL_1:
                            LoadMenuNormalMarker_1();
                            break;
                        case MenuList.MARKER_NORMAL_2:
                            LoadMenuNormalMarker_2();
                            break;
                        default:
                            LoadMenuTrace(0);
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // A TraceSelected outside 1 to 4 makes the TraceStateVector lookup throw
                // IndexOutOfRangeException, which ends up here.
                this.WriteDebug("SetTraceControl exc: " + ex.Message);
            }
        }

        /// <summary>
        /// The selected trace button shows black text on its trace colour, and the other buttons
        /// show their colour as text on DimGray. The colours are yellow, aqua, lime and coral for
        /// traces 1 to 4, and any other TraceSelected leaves the buttons unchanged.
        /// </summary>
        private void SetTraceBtns()
        {
            switch (TraceSelected)
            {
                case 1:
                    btnTrace1.ForeColor = Color.Black;
                    btnTrace1.BackColor = Color.Yellow;
                    btnTrace2.ForeColor = Color.Aqua;
                    btnTrace2.BackColor = Color.DimGray;
                    btnTrace3.ForeColor = Color.Lime;
                    btnTrace3.BackColor = Color.DimGray;
                    btnTrace4.ForeColor = Color.Coral;
                    btnTrace4.BackColor = Color.DimGray;
                    break;
                case 2:
                    btnTrace1.ForeColor = Color.Yellow;
                    btnTrace1.BackColor = Color.DimGray;
                    btnTrace2.ForeColor = Color.Black;
                    btnTrace2.BackColor = Color.Aqua;
                    btnTrace3.ForeColor = Color.Lime;
                    btnTrace3.BackColor = Color.DimGray;
                    btnTrace4.ForeColor = Color.Coral;
                    btnTrace4.BackColor = Color.DimGray;
                    break;
                case 3:
                    btnTrace1.ForeColor = Color.Yellow;
                    btnTrace1.BackColor = Color.DimGray;
                    btnTrace2.ForeColor = Color.Aqua;
                    btnTrace2.BackColor = Color.DimGray;
                    btnTrace3.ForeColor = Color.Black;
                    btnTrace3.BackColor = Color.Lime;
                    btnTrace4.ForeColor = Color.Coral;
                    btnTrace4.BackColor = Color.DimGray;
                    break;
                case 4:
                    btnTrace1.ForeColor = Color.Yellow;
                    btnTrace1.BackColor = Color.DimGray;
                    btnTrace2.ForeColor = Color.Aqua;
                    btnTrace2.BackColor = Color.DimGray;
                    btnTrace3.ForeColor = Color.Lime;
                    btnTrace3.BackColor = Color.DimGray;
                    btnTrace4.ForeColor = Color.Black;
                    btnTrace4.BackColor = Color.Coral;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Cuts the input after its last digit, '.' or ','. "12.5MHz" gives "12.5" and true, and
        /// any text before the number is kept, so "x 3 dB" gives "x 3". With no such character,
        /// out_string is empty and the result is false.
        /// </summary>
        static bool ExtractNumFromString(string input_string, out string out_string)
        {
            out_string = "";
            string ret_string = "";
            bool ret = false;

            int lastChar = input_string.LastIndexOfAny("0123456789.,".ToCharArray());

            if (lastChar >= 0)
            {
                ret = true;
                ret_string = input_string.Substring(0, lastChar + 1);
                out_string = String.Format(new CultureInfo("en-US"), ret_string);
            }

            return ret;
        }

        /// <summary>
        /// Each overload ignores its arguments and returns 0.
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
        /// Compares DeviceInfoHw.Company with a fixed company string to choose the logo bitmap, the
        /// form icon, and the size and position of pictureBox2. The resources loaded just below are
        /// always replaced in one of the two branches. The product name then goes into label1,
        /// placed to the right of the logo.
        /// </summary>
        private void LoadLogo()
        {
            ResourceManager rm = new ResourceManager("VECTOR.Resource1", Assembly.GetExecutingAssembly());

            Bitmap source = (Bitmap)rm.GetObject("RENSARALogo");
            Icon icon = (Icon)rm.GetObject("RensaRa");

            if (this.DeviceInfoHw.Company == "RENSARA")
            {
                source = (Bitmap)rm.GetObject("RensaRaLogo");
                pictureBox2.Size = new Size(75, 32);
                pictureBox2.Location = new Point(10, 441);
                icon = (Icon)rm.GetObject("RensaRa");
            }
            else
            {
                source = (Bitmap)rm.GetObject("logoEvrivex");
                pictureBox2.Size = new Size(35, 35);
                pictureBox2.Location = new Point(10, 433);
                icon = (Icon)rm.GetObject("logoeladnew");
            }

            Icon = icon;
            // The label starts 5 pixels after the logo's right edge: 10 + 75 + 5 = 90 in the first
            // branch, and 10 + 35 + 5 = 50 in the second.
            label1.Location = new Point(pictureBox2.Location.X + pictureBox2.Size.Width + 5, 448);
            label1.Text = this.DeviceInfoHw.NameProduct;
            pictureBox2.BackgroundImage = source;
        }
    }
}
